// EndGameScene, built in code as Unity loaded it: the backdrop (RenderBackground), the models the windows read, and under
// the NGUI root the WindowManager with EndGameMain and its five window templates (kept inactive; SwitchWindow copies one):
// 0 results (EndGameController: counted-up rows, achievements, tops, quests, next/restart), 1 competition result,
// 2 quest result, 3 next competition, 4 next story level. Buttons are UIOnClick objects named Next, Restart, Back, Race, Garage.
// Also the competition HUD GameScene holds (target panel, fuel gauge).
using EndlessRace.Game.GUI;
using SimpleSQL;
using UnityEngine;

namespace Play
{
	public static partial class Scenes
	{
		static void BuildEndGame()
		{
			Common.Languages();
			Common.Units();
			SimpleSQLManager db = Common.Database();
			ViewModelEndGame viewModel = Common.Add<ViewModelEndGame>("ViewModel");
			Common.Settings(db.gameObject, viewModel);
			Common.Model<PlayerAchievementsModel>(db, "PlayerAchievement");
			EndPlayerAchievementModel achievements = Common.Model<EndPlayerAchievementModel>(db, "PlayerAchievement");
			CompetitionModel competitions = Common.Model<CompetitionModel>(db, "Competition");
			Common.Add<ScreenshotModel>("ScreenshotModel", db.gameObject);
			Common.Add<SocialModel>("SocialModel", db.gameObject);
			QuestsModel questsModel = Common.Add<QuestsModel>("QuestsModel", db.gameObject);
			QuestData quests = Common.Quests("QuestData", db.gameObject);
			TopController tops = Common.Add<TopController>("Tops");

			// The backdrop: a shot of the carried car at the spawn point, then car and track go.
			RenderBackground background = Common.Add<RenderBackground>("Background");
			background.gameObject.AddComponent<UITexture>();
			background.screenshot = background.gameObject.AddComponent<ScreenshotMaster>();
			background.spawnPoint = Common.Obj("SpawnPoint").transform;
			background.trackObject = Common.Obj("Track");

			GameObject ui = Common.Obj("UI Root");
			viewModel.View = ui.AddComponent<NguiRootContext>();
			GameObject windows = Common.Obj("Windows", ui);
			WindowManager manager = windows.AddComponent<WindowManager>();
			windows.AddComponent<EndGameMain>();
			manager.windows = new GameObject[]
			{
				ResultsWindow(windows, tops, quests, questsModel, achievements),
				CompetitionWindow(windows),
				QuestWindow(windows),
				NextCompetitionWindow(windows, competitions),
				NextQuestWindow(windows)
			};
			foreach (GameObject template in manager.windows) template.SetActive(false);
		}

		/// <summary>Window 0: the counted-up rows (competition row last, the Heles-only quest cash row before it), the total and
		/// the busted total, achievement icons with their popup, top times, quest items, next/restart and the garage button.</summary>
		static GameObject ResultsWindow(GameObject parent, TopController tops, QuestData quests, QuestsModel questsModel, EndPlayerAchievementModel achievements)
		{
			GameObject w = Common.Obj("ResultsWindow", parent);
			EndGameController c = w.AddComponent<EndGameController>();
			Label("FinishText", w).gameObject.AddComponent<FinishText>();
			c.list = new ValueAnimation[]
			{
				Counted("Points", w, ValueAnimation.Type.Points), Counted("PointsCash", w, ValueAnimation.Type.PointsCash),
				Counted("BonusCash", w, ValueAnimation.Type.BonusCash), Counted("AchievementsCash", w, ValueAnimation.Type.AchievementsCash),
				Counted("QuestCash", w, ValueAnimation.Type.QuestCash), Counted("CompetitionCash", w, ValueAnimation.Type.CompetitionCash)
			};
			c.total = Counted("Total", w, ValueAnimation.Type.Total);
			c.bustedPanel = Common.Add<UIPanel>("BustedPanel", w);
			c.bustedPanel.enabled = false;
			c.bustedPanel.alpha = 0f;
			c.total2 = Counted("TotalEarned", c.bustedPanel.gameObject, ValueAnimation.Type.TotalEarned);

			GameObject popup = Common.Obj("AchievementPopup", w);
			EndAchievementController desc = popup.AddComponent<EndAchievementController>();
			desc.panel = popup.AddComponent<UIPanel>();
			desc.aicon = Common.Add<UISprite>("AchievementIcon", popup);
			desc.aname = Label("AchievementName", popup);
			desc.adesc = Label("AchievementDesc", popup);
			desc.arwrd = Label("AchievementReward", popup);
			desc.amodel = achievements;
			popup.SetActive(false);
			c.achieves = Common.Add<AchievementsController>("Achievements", w);
			c.achieves.table = c.achieves.gameObject.AddComponent<UITable>();
			c.achieves.achievementDesc = desc;
			c.achieves.item = Host.Prefab(() =>
			{
				GameObject item = Common.Obj("Achievement");
				item.AddComponent<UIPanel>();
				GameObject button = Common.Obj("Icon", item);
				button.AddComponent<UIImageButton>().target = button.AddComponent<UISprite>();
				button.AddComponent<EndAchievementDesc>();
				return item;
			});
			c.achieves.enabled = false;

			c.tops = tops;
			c.freeItems = Tops("FreeTop", w);
			c.compItems = Tops("CompTop", w);
			c.gameQuestData = quests;
			c.questModel = questsModel;
			c.questItems = QuestItems("Quest", w);
			c.nextButton = Common.Add<UIOnClick>("Next", w);
			c.restartButton = Common.Add<UIOnClick>("Restart", w);
			c.restartGrayedButton = Common.Hidden("RestartGrayed", w);
			Common.Add<BackButton>("Garage", w);
			EndGameNext next = Common.Add<EndGameNext>("NextRace", w);
			next.panelEmpty = Common.Obj("NoNextRace", next.gameObject);
			next.panelNext = Common.Obj("HasNextRace", next.gameObject);
			return w;
		}

		/// <summary>Window 1: the competition's name, time, win/lose, place and cup.</summary>
		static GameObject CompetitionWindow(GameObject parent)
		{
			GameObject w = Common.Obj("CompetitionWindow", parent);
			w.AddComponent<SpecificEndGameController>().nextButton = Common.Add<UIOnClick>("Next", w);
			Label("CompName", w).gameObject.AddComponent<CompName>();
			Label("CompTime", w).gameObject.AddComponent<CompTime>();
			Label("YouWin", w).gameObject.AddComponent<YouWin>();
			Label("YouAreNumber", w).gameObject.AddComponent<YouAreNumber>();
			for (int place = 1; place <= 3; place++) Common.Add<CompCup>("Cup" + place, w).place = place;
			return w;
		}

		/// <summary>Window 2: the story level done.</summary>
		static GameObject QuestWindow(GameObject parent)
		{
			GameObject w = Common.Obj("QuestWindow", parent);
			QuestEndGameController c = w.AddComponent<QuestEndGameController>();
			c.competitionName = Label("QuestName", w);
			c.competitionIcon = Common.Add<UISprite>("QuestIcon", w);
			c.nextButton = Common.Add<UIOnClick>("Next", w);
			return w;
		}

		/// <summary>Window 3: the next competition (row EndGameArgs.level): title, type, description and the three places.</summary>
		static GameObject NextCompetitionWindow(GameObject parent, CompetitionModel competitions)
		{
			GameObject w = Common.Obj("NextCompetitionWindow", parent);
			NextCompEndGameController c = w.AddComponent<NextCompEndGameController>();
			c.competitionModel = competitions;
			c.level = Label("NextLevel", w);
			c.type = Label("NextType", w);
			c.title = Label("NextTitle", w);
			c.desc = Label("NextDesc", w);
			c.places = new NextCompetitionPlace[3];
			for (int i = 0; i < 3; i++)
			{
				NextCompetitionPlace place = c.places[i] = Common.Add<NextCompetitionPlace>("Place" + (i + 1), w);
				place.reward = Label("Reward" + (i + 1), place.gameObject);
				place.time = Label("Time" + (i + 1), place.gameObject);
			}
			c.backButton = Common.Add<UIOnClick>("Back", w);
			c.raceButton = Common.Add<UIOnClick>("Race", w);
			return w;
		}

		/// <summary>Window 4: the next story level's quests.</summary>
		static GameObject NextQuestWindow(GameObject parent)
		{
			GameObject w = Common.Obj("NextQuestWindow", parent);
			NextQuestEndGameController c = w.AddComponent<NextQuestEndGameController>();
			c.questItems = QuestItems("NextQuest", w);
			c.backButton = Common.Add<UIOnClick>("Back", w);
			c.raceButton = Common.Add<UIOnClick>("Race", w);
			return w;
		}

		/// <summary>GameScene's competition HUD: the target panel (one progress panel per update type, made on the first update
		/// under TargetPanels: DistanceNow/DistanceGoal, BonusNow/BonusGoal, NearMissNow/NearMissGoal; RemainTime to keep the
		/// place) and the fuel gauge, shown while FuelController runs (FuelDistance): Fuel1..8 lit by the volume left.</summary>
		public static void CompetitionHud(GameObject ui)
		{
			UICompetitionTargetPanelController target = Common.Add<UICompetitionTargetPanelController>("CompetitionTarget", ui);
			target.ContainerPanel = Common.Obj("TargetPanels", target.gameObject);
			target.DistancePanelPrefab = TargetPanel("Distance");
			target.BonusPanelPrefab = TargetPanel("Bonus");
			target.NearmissPanelPrefab = TargetPanel("NearMiss");
			target.RemainTimePanel = Common.Obj("RemainTimePanel", target.gameObject);
			target.RemainTimeLabel = Label("RemainTime", target.RemainTimePanel);
			target.RemainTimeTargetText = Label("RemainTimeTarget", target.RemainTimePanel);
			target.RemainTimeTargetText.gameObject.AddComponent<UILocalize>();
			target.RemainTimePanel.SetActive(false);

			UIFuelView fuel = Common.Add<UIFuelView>("FuelGauge", ui);
			fuel.EmptyArrowEndPoint = Common.Obj("FuelEmptyEnd", fuel.gameObject, new Vector3(-100f, 0f, 0f));
			fuel.FilledArrow = Common.Obj("FuelArrow", fuel.gameObject, new Vector3(100f, 0f, 0f));
			fuel.EmptyArrow = Common.Obj("FuelEmptyArrow", fuel.gameObject);
			fuel.Fuel_div1_highlight = Common.Obj("FuelLow", fuel.gameObject);
			fuel.Fuel_divs = new GameObject[8];
			for (int i = 0; i < 8; i++) fuel.Fuel_divs[i] = Common.Obj("Fuel" + (i + 1), fuel.gameObject);
		}

		static GameObject TargetPanel(string kind)
		{
			return Host.Prefab(() =>
			{
				UICompetitionPanelMetaInfo panel = Common.Add<UICompetitionPanelMetaInfo>(kind + "Panel");
				panel.RemainLabel = Label(kind + "Now", panel.gameObject);
				panel.TargetLabel = Label(kind + "Goal", panel.gameObject);
				return panel.gameObject;
			});
		}

		/// <summary>A row holding the label that counts up to the value of type (EndGameController hides rows by the label's parent).</summary>
		static ValueAnimation Counted(string name, GameObject parent, ValueAnimation.Type type)
		{
			ValueAnimation value = Label(name, Common.Obj(name + "Row", parent)).gameObject.AddComponent<ValueAnimation>();
			value.type = type;
			return value;
		}

		/// <summary>A top list of three result labels, name1..name3.</summary>
		static LabelsTable Tops(string name, GameObject parent)
		{
			LabelsTable table = Common.Add<LabelsTable>(name, parent);
			table.labels = new UILabel[] { Label(name + "1", table.gameObject), Label(name + "2", table.gameObject), Label(name + "3", table.gameObject) };
			return table;
		}

		/// <summary>Four quest rows name1..name4, each with its name and description labels and the done/not done backs.</summary>
		static EndQuestItem[] QuestItems(string name, GameObject parent)
		{
			EndQuestItem[] items = new EndQuestItem[4];
			for (int i = 0; i < 4; i++)
			{
				string row = name + (i + 1);
				EndQuestItem item = items[i] = Common.Add<EndQuestItem>(row, parent);
				item.questName = Label(row + "Name", item.gameObject);
				item.questDesc = Label(row + "Desc", item.gameObject);
				item.backAccomplished = Common.Hidden(row + "Done", item.gameObject);
				item.backInactive = Common.Hidden(row + "NotDone", item.gameObject);
			}
			return items;
		}
	}
}
