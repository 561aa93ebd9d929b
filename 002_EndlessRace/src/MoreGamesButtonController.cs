using UnityEngine;

/// <summary>
/// Обработчик события нажатия кнопки "Больше игр" в Гараже.
/// </summary>
public class MoreGamesButtonController : MonoBehaviour {
    public MoreGamesButtonController()
	{
	}
	
	public void OnClick(){
		// The click is logged before the ad call, so it is counted even if the ad fails.
		ViewModelGarage.Instance.RootGarage.ModelSettings.ButtonClickLogged( "More Games");
		ChartboostController.Instance.ShowMoreApps();
	}
}
