/*
 * Fills an end-of-game window describing the competition for the level stored in
 * EndGameArgs.currentArgs, read from competitionModel by that level as primary key. It shows
 * localized level, type, title and description, plus reward and time for up to three places. The
 * back button closes the window, and the race button advances GameSceneArgs and loads GameScene.
 */
using System;
using UnityEngine;

public class NextCompEndGameController : WindowObject
{
	public UILabel level;

	public UILabel type;

	public UILabel title;

	public UILabel desc;

	public NextCompetitionPlace[] places;

	public CompetitionModel competitionModel;

	public UIOnClick backButton;

	public UIOnClick raceButton;

	public override void OnWindowCreate(Window wnd)
	{
		base.OnWindowCreate(wnd);
		GameSceneArgs.Values values = GameSceneArgs.Instance.Get();
		// Texts and places are filled only when scene args exist and a model is assigned; the
		// buttons are wired up either way.
		if (values != null && competitionModel != null)
		{
			int level = EndGameArgs.currentArgs.level;
			if (this.level != null)
			{
				this.level.text = Localization.Localize("LEVEL") + " " + level;
			}
			Competition competition = competitionModel.QueryRecordByPrimaryKey<Competition>(level);
			if (type != null)
			{
				type.text = Localization.Localize(competition.Type.ToString());
			}
			if (title != null)
			{
				title.text = Localization.Localize(competition.Title);
			}
			if (desc != null)
			{
				desc.text = UnitsConverter.instance.LocalizeKey(competition.Description);
			}
			if (places != null)
			{
				// Each place is set only if the array has a slot for it, so with two slots only
				// first and second place are shown; times are cast to int.
				if (0 < places.Length)
				{
					places[0].Set(competition.Reward1P, (int)competition.Time1P);
				}
				if (1 < places.Length)
				{
					places[1].Set(competition.Reward2P, (int)competition.Time2P);
				}
				if (2 < places.Length)
				{
					places[2].Set(competition.Reward3P, (int)competition.Time3P);
				}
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
		// Removes the handler added in OnWindowCreate so the button stops calling OnBack after
		// this window is gone.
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
