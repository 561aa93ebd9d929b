/*
 * Fills an end-of-game window with quest items for the level after the one just played. The back
 * button closes the window, and the race button advances GameSceneArgs and loads GameScene.
 */
using UnityEngine;

public class NextQuestEndGameController : WindowObject
{
	public EndQuestItem[] questItems;

	public UIOnClick backButton;

	public UIOnClick raceButton;

	public override void OnWindowCreate(Window wnd)
	{
		base.OnWindowCreate(wnd);
		if (questItems != null)
		{
			for (int i = 0; i < questItems.Length; i++)
			{
				// Items are numbered from 1; at level 4 with three items they get (5,1), (5,2) and
				// (5,3).
				questItems[i].Set(EndGameArgs.currentArgs.level + 1, i + 1, true);
			}
		}
		if (backButton != null)
		{
			backButton.onClick += OnBack;
		}
		if (raceButton != null)
		{
			raceButton.onClick += delegate
			{
				GameSceneArgs.Instance.CollapseToNext();
				LoadingController.LoadLevel("GameScene", false);
			};
		}
	}

	public override void OnWindowDestroy(Window wnd)
	{
		base.OnWindowDestroy(wnd);
		if (backButton != null)
		{
			backButton.onClick -= OnBack;
		}
	}

	private void OnBack()
	{
		wndManager.DestroyWindow(base.window);
	}
}
