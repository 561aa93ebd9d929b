/*
 * Drives the magnet toggle from the player's magnet count. With magnets left, the toggle mirrors
 * and writes IsMagnet. With none, it stays off and a click opens the purchase screen instead.
 * Start subscribes to count changes so the label and toggle refresh whenever the count moves.
 */
using UnityEngine;
using EZData;

public class UIMagnetButtonToggleController : MonoBehaviour
{
	public ViewModelGarage ViewModel;
	private UIToggleButton toggle;
	public UILabel MagnetsLeftLabel;
	public UIImageButton ShopButton;

	private void Reset()
	{
		this.FindCommonViewModel();

	}

	private void Start()
	{
		this.FindCommonViewModel();

		ViewModel.RootCommon.ModelSettings.OnMagnetCountChanged += new PlayerSettingsModel.OnMagnetCountChangedDelegate(this.OnMagnetCountChanged);

		// Fetched before the first refresh, which writes to it.
		toggle = base.gameObject.GetComponent<UIToggleButton>();
		UpdateMagnetsButton();
	}

	private void FindCommonViewModel()
	{
		if (ViewModel == null)
		{
			this.ViewModel = (FindObjectOfType(typeof(ViewModelGarage)) as ViewModelGarage);
		}
	}

	private void OnClick()
	{

		if (MagnetCount <= 0)
		{
			// With no magnets the click leaves IsMagnet untouched, hides free run and shows the
			// purchase screen.
			ViewModel.RootGarage.FreeRunUI.Hide();
			ViewModel.RootGarage.PurchaseUI.Show();
			ViewModel.RootGarage.ScreenshotUI.TakeScreenshot();
		}
		else
		{
			ViewModel.RootCommon.ModelSettings.IsMagnet = toggle.on;
		}
	}

	private void UpdateMagnetsButton()
	{
		// At zero, click toggling is turned off and the toggle is forced off, so the button can't
		// appear active.
		toggle.IsToggleOnClick = (MagnetCount > 0);
		if (MagnetCount > 0)
		{
			toggle.on = ViewModel.RootCommon.ModelSettings.IsMagnet;
		}
		else
		{
			toggle.on = false;
		}
		this.MagnetsLeftLabel.text = this.MagnetCount.ToString();
	}

	private void OnMagnetCountChanged()
	{
		UpdateMagnetsButton();
	}

	private int MagnetCount { get { return this.ViewModel.RootCommon.ModelSettings.MagnetCount; } }
}
