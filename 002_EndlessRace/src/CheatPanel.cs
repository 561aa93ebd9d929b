/*
 * Debug button whose CheatMode picks one action on click: toggle quest questNum, or raise or lower
 * the quest level by one.
 */
using UnityEngine;

public class CheatPanel : MonoBehaviour {
	public enum CheatModes{Quest,IncLevel,DecLevel}
    
	private ViewModelGarage ViewModel;
    public CheatModes CheatMode;
	public int questNum;
	public int LevelsLimit = 20;
    void Start()
    {
        if (ViewModel == null) {
            ViewModel = FindObjectOfType(typeof (ViewModelGarage)) as ViewModelGarage;
        }
    }
	void OnClick(){
        if (CheatMode == CheatModes.Quest) {
            ViewModel.RootGarage.ModelQuests.SetToggle(questNum);
        }
        // The level stays within 1..LevelsLimit: with the default of 20, a raise at 20 or a lower
        // at 1 does nothing.
        if (CheatMode == CheatModes.IncLevel && ViewModel.RootGarage.ModelQuests.QuestLevel < LevelsLimit) {
            ViewModel.RootGarage.ModelQuests.QuestLevel++;
        }
        if (CheatMode == CheatModes.DecLevel && ViewModel.RootGarage.ModelQuests.QuestLevel > 1) {
            ViewModel.RootGarage.ModelQuests.QuestLevel--;
        }
	}
}
