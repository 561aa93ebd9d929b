/*
 * Starts a free ride. A click stores the current daily event's quest, objective and completion,
 * plus the night flag, as the only scene argument, then loads SceneName.
 */
using UnityEngine;

public class UIFreeRunModeController : MonoBehaviour
{
	public bool IsNight;

	public string SceneName = "GameScene";

	private void OnClick()
	{
		PlayerEventsModel.DailyEventInfo currentEvent = ViewModelGarage.Instance.RootGarage.ModelPlayerEvents.GetCurrentEvent();

		GameSceneArgs.Instance.Set(new GameSceneArgs.Values(GameSceneArgs.RaceModes.Freeride, currentEvent.QuestId, currentEvent.ObjectiveId, currentEvent.IsCompleted, IsNight));
		LoadingController.LoadLevel(SceneName, false);
	}
}
