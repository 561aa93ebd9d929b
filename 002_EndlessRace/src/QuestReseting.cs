/*
 * After WaitBeforeHide seconds, clears IsShowOnReset on the quest item indexed by the parent's
 * name, rearms the timer and disables itself.
 */
using UnityEngine;

public class QuestReseting : MonoBehaviour
{
	public ViewModelGame ViewModel;
	public float WaitBeforeHide = 1.5f;

	void Start()
	{
		if(ViewModel==null)
			ViewModel = FindObjectOfType(typeof(ViewModelGame)) as ViewModelGame;
	}

	void Update ()
	{
		WaitBeforeHide -= Time.deltaTime;
		if(WaitBeforeHide <= 0)
		{
			// The parent's name must parse as an int.
			ViewModel.RootGame.QuestsUI.Table.GetItem(int.Parse(transform.parent.name)).IsShowOnReset = false;
			WaitBeforeHide = 1.5f;
			this.enabled = false;
		}
	}

}
