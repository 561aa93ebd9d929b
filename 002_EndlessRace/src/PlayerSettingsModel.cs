/*
 * Holds the player's settings, wallet and power-up counters in PlayerPrefs, saving on most writes
 * and raising events so other models and the UI can react. Money is stored XORed with a constant.
 * Setting Money routes the difference to statistics and achievement checks through ViewModel.
 * Recovery, magnet and lottery counters share a weighted checksum that guarded reads verify and
 * guarded writes refresh; a mismatch resets the counts. Awake converts an old plain money value
 * once. Start applies first-launch defaults, fills the settings UI, grants a one-time gift and
 * starts a one-second timer event.
 */
using System;
using UnityEngine;
using EndlessRace.Contexts;
using EndlessRace.Common;

public class PlayerSettingsModel : MonoBehaviour
{
	//PRIVATE

	#region INVECTOR

	private string[] DeviceLanguages = {
		"en",
		"de",
		"fr",
		"es",
		"it",
		"ru",
		"pt",
	};

	#endregion

	#region PUBLIC

	public ViewModelCommon ViewModel;
	/// <summary>
	/// When ticked, Start zeroes GameStartsNumber so the first-launch defaults are applied again.
	/// </summary>
	public bool ResetGameStartsNumber;

	public int InitialQuestLevel;

	public AudioSource bgMusic;

	/// <summary>
	/// Stored in PlayerPrefs by ordinal, so reordering or inserting members changes how saved
	/// schemes are read back.
	/// </summary>
	public enum Controls
	{
		TiltThrottleLBreakR,
		TiltThrottleRBreakL,
		TiltAutoAccelerateBreak,
		SteeringWheelLThrottleBreakR,
		SteeringWheelRThrottleBreakL,
		AutoAccelerateLRArrowsBreak,

	};

	#endregion

	#region DELEGATES

	public delegate void OnShareStatisticsChangedDelegate (bool state);

	public event OnShareStatisticsChangedDelegate OnShareStatisticsChanged;

	public delegate void OnMagnetCountChangedDelegate ();

	public event OnMagnetCountChangedDelegate OnMagnetCountChanged;

	public delegate void OnItemPurchasedDelegate (string item);

	public event OnItemPurchasedDelegate OnItemPurchased;

	public delegate void OnMoneyAddedDelegate (int money,bool isAchievement);

	public event OnMoneyAddedDelegate OnMoneyAdded;

	public delegate void OnButtonClickedDelegate (string buttonName);

	public event OnButtonClickedDelegate OnButtonClickLogged;

	public delegate void OnLotteryCountChangedDelegate ();

	public event OnLotteryCountChangedDelegate OnLotteryCountChanged;

	public delegate void OnGoldSkinsDelegate ();

	public event OnGoldSkinsDelegate OnGoldSkins;

	public delegate void OnEachSecondUpdateDelegate ();

	/// <summary>
	/// Raised once per second by the repeating timer started at the end of Start.
	/// </summary>
	public event OnEachSecondUpdateDelegate OnEachSecondUpdate;

	#endregion

	#region SETTINGS PROPERTIES

	public string Name {

		get {

			return PlayerPrefs.GetString ("PlayerName");

		}

		set {

			PlayerPrefs.SetString ("PlayerName", value);
			PlayerPrefs.Save ();

		}

	}

	private const int randomValue=520771100;
	private const string keyPlayerMoney="PlayersMoney";
	private const string keyPlayerMoneyEncryption="PlayersMoneyEncryption";

	/// <summary>
	/// XOR with the same constant is its own inverse, so applying SerializeMoney and then
	/// DeserializeMoney returns the original input.
	/// </summary>
	private int SerializeMoney(int x)
	{
		return x ^ randomValue;
	}

	private int DeserializeMoney(int x)
	{
		return x ^ randomValue;
	}

	/// <summary>
	/// A missing key reads as 0, which deserializes to the XOR constant rather than zero; Awake's
	/// one-time conversion stores a real value first.
	/// </summary>
	public int Money {

		get {

			return DeserializeMoney (PlayerPrefs.GetInt (keyPlayerMoney));

		}

		set {
			// The difference is taken against the current stored value. For example, 500 to 300
			// gives -200, recorded as 200 spent, while an equal value gives 0 and takes the add
			// path.
			var diff = value - Money;

			if (diff < 0) {
				ProcessMoneyWithdraw (diff);
			} else {
				ProcessMoneyAdd (diff);
			}

			PlayerPrefs.SetInt(keyPlayerMoney, SerializeMoney(value));

			PlayerPrefs.Save ();

			// ViewModel and RootCommon must already be set; only the settings UI may be null.
			if (ViewModel.RootCommon.SettingsUI != null) {
				ViewModel.RootCommon.SettingsUI.Money = value;
			}

		}

	}

	void ProcessMoneyWithdraw(int diff)
	{
		if (ViewModel.RootCommon.ModelStatistics != null) {
			ViewModel.RootCommon.ModelStatistics.IncreaseSpentMoney (Mathf.Abs (diff));
		}

		// Achievement checks run on every decrease, whatever its size. Statistics are skipped when
		// ModelStatistics is null, but achievements are not.
		ViewModel.RootCommon.ModelAchievement.BuySomethingInTheShop ();
		ViewModel.RootCommon.ModelAchievement.Spend100000 ();
		ViewModel.RootCommon.ModelAchievement.Spend500000 ();
		ViewModel.RootCommon.ModelAchievement.Spend1000000 ();
	}

	void ProcessMoneyAdd(int diff)
	{
		if (ViewModel.RootCommon.ModelStatistics != null) {
			ViewModel.RootCommon.ModelStatistics.UpdateOverallAmount (diff);
		}

		ViewModel.RootCommon.ModelAchievement.Earn100000 ();
		ViewModel.RootCommon.ModelAchievement.Earn500000 ();
		ViewModel.RootCommon.ModelAchievement.Earn1000000 ();
	}

	public int GameStartsNumber {

		get {

			return PlayerPrefs.GetInt ("GameStartsNumber");

		}

		set {

			PlayerPrefs.SetInt ("GameStartsNumber", value);
			PlayerPrefs.Save ();

		}
	}



	public int SelectedCarId {

		get {

			var carId = PlayerPrefs.GetInt ("PlayerSelectedCarId");

			// PlayerPrefs returns 0 for a missing key, so an unset selection falls back to car 1.
			if (carId == 0) {
				carId = 1;
			}

			return carId;
		}

		set {

			PlayerPrefs.SetInt ("PlayerSelectedCarId", value);
			PlayerPrefs.Save ();

		}

	}

	public int LanguageIndex {

		get {

			return PlayerPrefs.GetInt ("LanguageIndex");

		}

		set {

			PlayerPrefs.SetInt ("LanguageIndex", value);
			PlayerPrefs.Save ();

		}

	}

	public float MusicVolume {

		get {

			return PlayerPrefs.GetFloat ("MusicVolume");

		}

		set {

			PlayerPrefs.SetFloat ("MusicVolume", value);
			PlayerPrefs.Save ();

		}

	}

	public float SoundEffects {

		get {

			return PlayerPrefs.GetFloat ("SoundEffects");

		}

		set {

			PlayerPrefs.SetFloat ("SoundEffects", value);
			PlayerPrefs.Save ();

		}

	}

	/// <summary>
	/// Stored as an int ordinal, like Controls, so member order must stay fixed.
	/// </summary>
	public enum SpeedometerSetting
	{
		MilesInHour,
		KmInHour,
	};

	public SpeedometerSetting Speedometer {

		get {

			return (SpeedometerSetting)PlayerPrefs.GetInt ("Speedometer");

		}

		set {

			PlayerPrefs.SetInt ("Speedometer", (int)value);
			PlayerPrefs.Save ();

		}

	}

	public int CameraPosition {

		get {

			return PlayerPrefs.GetInt ("CameraPosition");

		}

		set {

			PlayerPrefs.SetInt ("CameraPosition", value);
			PlayerPrefs.Save ();

		}

	}

	public string Language {

		get {

			// LanguageIndex must be a valid index into the Localization languages array; an unset
			// index reads 0, the first language.
			return Localization.instance.languages [LanguageIndex].name;

		}

	}

	public Controls ControlScheme {

		get {

			return (Controls)PlayerPrefs.GetInt ("Controls");

		}

		set {

			PlayerPrefs.SetInt ("Controls", (int)value);
			PlayerPrefs.Save ();

		}

	}

	public float SteeringSensitivity {

		get {

			return PlayerPrefs.GetFloat ("SteeringSensitivity");

		}

		set {

			PlayerPrefs.SetFloat ("SteeringSensitivity", value);
			PlayerPrefs.Save ();

		}

	}

	public bool SteeringAssist {

		get {

			// Stored as 1 or 0, and any non-zero stored int reads as true.
			return System.Convert.ToBoolean (PlayerPrefs.GetInt ("SteeringAssist"));

		}

		set {

			PlayerPrefs.SetInt ("SteeringAssist", value ? 1 : 0);
			PlayerPrefs.Save ();

		}

	}

	public bool TractionAssist {

		get {

			return System.Convert.ToBoolean (PlayerPrefs.GetInt ("TractionAssist"));

		}

		set {

			PlayerPrefs.SetInt ("TractionAssist", value ? 1 : 0);
			PlayerPrefs.Save ();

		}

	}

	public bool IsShareStatistics {

		get {

			return Convert.ToBoolean (PlayerPrefs.GetInt ("ShareStatistics"));

		}

		set {

			PlayerPrefs.SetInt ("ShareStatistics", value ? 1 : 0);
			PlayerPrefs.Save ();

			// Subscribers are notified only after the new value has been saved.
			if (this.OnShareStatisticsChanged != null) {
				this.OnShareStatisticsChanged.Invoke (value);
			}

		}

	}

	public bool IsMilesPerHour {

		get {

			return Convert.ToBoolean (PlayerPrefs.GetInt ("IsMilesPerHour"));

		}

		set {

			PlayerPrefs.SetInt ("IsMilesPerHour", value ? 1 : 0);
			PlayerPrefs.Save ();

		}

	}

	public int RecoveryCount {

		get {
			// Verifies the checksum before reading, which may first zero this counter and the
			// other two.
			CheckCRC ();
			return PlayerPrefs.GetInt ("RecoveryCount");

		}

		set {
			// The value is written before the checksum is recomputed, so the stored checksum
			// already includes it.
			PlayerPrefs.SetInt ("RecoveryCount", value);
			UpdateCRC ();
			PlayerPrefs.Save ();

		}

	}

	public int MagnetCount {

		get {
			CheckCRC ();
			return PlayerPrefs.GetInt ("MagnetCount");

		}

		set {
			PlayerPrefs.SetInt ("MagnetCount", value);
			UpdateCRC ();
			PlayerPrefs.Save ();

			if (this.OnMagnetCountChanged != null) {
				this.OnMagnetCountChanged.Invoke ();
			}

		}

	}



	public int LotteryCount {

		get {
			CheckCRC ();
			return PlayerPrefs.GetInt ("LotteryCount");

		}

		set {
			PlayerPrefs.SetInt ("LotteryCount", value);
			UpdateCRC ();

			PlayerPrefs.Save ();

			if (this.OnLotteryCountChanged != null) {
				
				this.OnLotteryCountChanged.Invoke ();
			}

		}

	}

	public bool IsMagnet {

		get {
			CheckCRC ();
			// Reads true only while magnets remain; a set flag with MagnetCount 0 reads false.
			return Convert.ToBoolean (PlayerPrefs.GetInt ("IsMagnet"))&&MagnetCount>0;

		}

		set {
			// Unlike the count setters, this does not call PlayerPrefs.Save and leaves saving to a
			// later Save call.
			PlayerPrefs.SetInt ("IsMagnet", value.ToInt ());

			UpdateCRC ();

		}

	}

	public bool DoubleMoney {

		get {
			CheckCRC ();
			return Convert.ToBoolean (PlayerPrefs.GetInt ("DoubleMoney"));

		}

		set {
			PlayerPrefs.SetInt ("DoubleMoney", value.ToInt ());
			PlayerPrefs.Save ();

			UpdateCRC ();

		}

	}

	public bool IsRecoveryMagnetGift {

		get {
			CheckCRC ();
			return Convert.ToBoolean (PlayerPrefs.GetInt ("IsRecoveryMagnetGift"));

		}

		set {
			PlayerPrefs.SetInt ("IsRecoveryMagnetGift", value.ToInt ());

			UpdateCRC ();

		}

	}

	public bool IsGoldCarsUnlocked {

		get {
			// Calls CheckCRC, but this flag is not one of the checksum's terms.
			CheckCRC ();
			return Convert.ToBoolean (PlayerPrefs.GetInt ("IsGoldCarsUnlocked"));

		}

		set {
			PlayerPrefs.SetInt ("IsGoldCarsUnlocked", value.ToInt ());

			UpdateCRC ();

		}

	}

	public bool IsStockingBannerClicked {

		get {

			return Convert.ToBoolean (PlayerPrefs.GetInt ("IsStockingBannerClicked"));

		}

		set {
			PlayerPrefs.SetInt ("IsStockingBannerClicked", value.ToInt ());

		}

	}

	#endregion

	#region SECURED PREFSBUG PROTECTION

	/// <summary>
	/// Weighted sum of the guarded values. For example, recovery 2, magnets 3, double money off,
	/// magnet on, gift on and lottery 0 give 69048 + 69594 + 0 + 757 + 212 + 0 = 139611. The flag
	/// stops the getters read here from calling CheckCRC back into this method.
	/// </summary>
	private int CalculateCRC ()
	{
		CRCCalculating = true;

		var sum = RecoveryCount * 34524 +
		          MagnetCount * 23198 +
		          DoubleMoney.ToInt () * 3241 +
		          IsMagnet.ToInt () * 757 +
		          IsRecoveryMagnetGift.ToInt () * 212 +
		          LotteryCount * 135;

		CRCCalculating = false;

		return sum;
	}

	/// <summary>
	/// True only while CalculateCRC is reading values.
	/// </summary>
	private bool CRCCalculating;

	private void CheckCRC ()
	{
		if (CRCCalculating)
			return;

		var storedCRC = CRC;

		// A stored checksum of 0, as on a fresh install, skips the comparison. On a mismatch the
		// three counters are zeroed, and each setter rewrites the checksum, so the next read
		// passes.
		if (storedCRC != 0 && storedCRC != CalculateCRC ()) {

			RecoveryCount = 0;
			MagnetCount = 0;
			LotteryCount = 0;

		}

	}

	private void UpdateCRC ()
	{
		CRC = CalculateCRC ();
	}

	/// <summary>
	/// Kept under its own PlayerPrefs key. The setter does not save, so it relies on the caller's
	/// Save.
	/// </summary>
	private int CRC {
		
		get {
			return PlayerPrefs.GetInt ("TotalCount");
		}

		set {
			PlayerPrefs.SetInt ("TotalCount", value);
		}

	}

	#endregion

	#region SINGLETON IMPLEMENTATION

	private static PlayerSettingsModel _instance = null;

	/// <summary>
	/// Returns the cached instance, else one found in the scene, else a new GameObject with this
	/// component added; a newly added component has no ViewModel assigned.
	/// </summary>
	public static PlayerSettingsModel Instance {

		get {

			if (_instance == null) {

				_instance = FindObjectOfType (typeof(PlayerSettingsModel)) as PlayerSettingsModel;

				if (_instance == null) {

					GameObject go = new GameObject ("_PlayerSettingsModel");
					_instance = go.AddComponent< PlayerSettingsModel > ();
				}
			}

			return _instance;

		}

	}

	#endregion

	#region PUBLIC METHODS

	void Awake ()
	{

		// Runs once per install: the marker key stays 0 until this block stores a value from 1 to
		// 9999. The existing plain money amount is then re-stored in XOR form.
		if (PlayerPrefs.GetInt (keyPlayerMoneyEncryption) == 0) {

			PlayerPrefs.SetInt (keyPlayerMoneyEncryption, UnityEngine.Random.Range (1, 10000));

			PlayerPrefs.SetInt (keyPlayerMoney, SerializeMoney (PlayerPrefs.GetInt (keyPlayerMoney)));

			PlayerPrefs.Save ();
		}

	}

	public void Start ()
	{

		if (ResetGameStartsNumber) {
			GameStartsNumber = 0;
		}

		// On first launch or after a reset, defaults are written. IsMagnet is set before
		// MagnetCount, and its getter reads true only once MagnetCount becomes 3.
		if (GameStartsNumber == 0) {
			Money = Configs.InitialMoneyAmount;

			//Setting defaults

			IsMagnet = true;
			MagnetCount = 3;
			RecoveryCount = 0;
			LotteryCount = 0;

			ControlScheme = Controls.AutoAccelerateLRArrowsBreak;
			SteeringSensitivity = 5;

			IsShareStatistics = true;
			TractionAssist = true;
			SteeringAssist = true;

			SoundEffects = 0.7f;
			MusicVolume = 0.7f;

			ShowIfYouNeedHelp ();

		}


		if (ViewModel.RootCommon.SettingsUI != null) {
			ViewModel.RootCommon.SettingsUI.Money = Money;
		}

		// Incremented after the check so the defaults block runs only on the first Start.
		GameStartsNumber++;

		// Without a Localization instance Start returns here, which skips the settings UI, the
		// gift and the one-second timer.
		if (Localization.instance == null) {
			Debug.LogWarning ("Create object in scene with NGUI Localization script");
			return;
		}

		Localization.instance.currentLanguage = Language;

		SettingsContext settings = ViewModel.RootCommon.SettingsUI;

		if (settings != null) {

			settings.Name = Name;

			// Each language is added with its localized display name and its array position, which
			// is the value LanguageIndex stores.
			for (int j = 0; j < Localization.instance.languages.Length; j++) {
				var languageName = Localization.instance.languages [j].name;

				settings.Languages.Add (new LanguageItem () { 
					Language = Localization.Localize (languageName), 
					Index = j
				});
			}

			settings.Languages.SelectItem (LanguageIndex);

			settings.bgMusic = bgMusic;

			settings.MusicVolume = MusicVolume;
			settings.SoundEffects = SoundEffects;

		}

		GiftRecoveryAndMagnets ();

		// Calls TimerEachSecond immediately and then every second; InvokeRepeating finds the
		// method by name.
		InvokeRepeating ("TimerEachSecond", 0f, 1f);
	}

	void TimerEachSecond ()
	{
		if (OnEachSecondUpdate != null) {
			OnEachSecondUpdate.Invoke ();
		}
	}


	/// <summary>
	/// These public methods only relay: each raises its matching event when it has subscribers.
	/// </summary>
	public void ItemPurchased (string item)
	{
		if (this.OnItemPurchased != null) {
			this.OnItemPurchased.Invoke (item);
		}
	}

	public void MoneyEarned (int money, bool isAchievement)
	{
		if (this.OnMoneyAdded != null) {
			this.OnMoneyAdded.Invoke (money, isAchievement);
		}
	}

	public void ButtonClickLogged (string buttonName)
	{
		if (this.OnButtonClickLogged != null) {
			OnButtonClickLogged.Invoke (buttonName);
		}
	}

	#endregion

	#region PRIVATE METHODS

	private void ShowIfYouNeedHelp ()
	{
		// Only a garage view model shows the help panel; touches are disabled while it is shown
		// and re-enabled on hide.
		var vm = ViewModel as ViewModelGarage;

		if (vm != null) {
			vm.RootGarage.IfYouNeedHelpUI.OnShowCallback = 
				vm.RootGarage.TouchControllerUI.DisableTouches;
			vm.RootGarage.IfYouNeedHelpUI.OnHideCallback = 
				vm.RootGarage.TouchControllerUI.EnableTouches;

			vm.RootGarage.IfYouNeedHelpUI.Show ();
		}

	}

	private void GiftRecoveryAndMagnets ()
	{
		var bundleVersion = new TrackedBundleVersion ().current;

		// One-time gift that applies only on the tracked bundle version and only if not already
		// granted. The flag is set last, after the magnets and recoveries are added.
		if (bundleVersion == TrackedBundleVersion.Version_1_0_6 &&
		    !IsRecoveryMagnetGift) {

			IsMagnet = true;

			MagnetCount += 3;

			RecoveryCount += 2;

			IsRecoveryMagnetGift = true;
		}

	}

	#endregion

	/// <summary>
	/// Sets the unlock flag, grants gold wheels when in the garage, then notifies OnGoldSkins
	/// subscribers.
	/// </summary>
	public void UnlockGoldCars ()
	{
		IsGoldCarsUnlocked = true;

		var vm = ViewModel as ViewModelGarage;

		if (vm != null) {
			vm.RootGarage.ModelCarWheels.BuyGoldWheels ();
		}

		if (this.OnGoldSkins != null) {
			this.OnGoldSkins.Invoke ();
		}
	}

}
