/*
 * Shows an achievement popup: each achievement event enables the TranslateToPoint slide and fills
 * the shared text, name, optional description and icon from the achievement key.
 */
using UnityEngine;

public class UIAchievementView : MonoBehaviour
{
	public TranslateToPoint TranslateToPoint;
	public ViewModelGame ViewModel;
	
	public UILabel Name;
	public UILabel Description;
	public UISprite Icon;
	
	void Start()
	{
		if(ViewModel==null)
			ViewModel = FindObjectOfType(typeof(ViewModelGame)) as ViewModelGame;
			
		ViewModel.RootGame.ModelAchievement.onAchievement += OnAchievement;
	}
	
	void OnAchievement(EndlessRace.PlayerAchievement a)
	{
		TranslateToPoint.enabled = true;
		ViewModel.RootGame.AchievementsUI.Text = Localization.Localize(a.Key);
		Name.text = Localization.Localize(a.Key);

		if(Description!=null)
			Description.text = Localization.Localize(a.Key+"_desc");
		Icon.spriteName = a.Key;
	}
	
}
