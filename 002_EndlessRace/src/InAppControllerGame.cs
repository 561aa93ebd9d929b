/*
 * Reacts to store purchase callbacks in the race scene. The start, product-data and error
 * callbacks show the game root's info dialog, and the stop callback hides it. A finished purchase
 * of the recovery product adds Configs.RecoveryCount recoveries to the player settings and presses
 * the recovery button through RecoveryController. Both references may be set in the inspector;
 * otherwise Reset and Start look them up in the scene.
 */
using UnityEngine;

//in-app purchase handling for the game scene
public class InAppControllerGame : InAppController
{
	public ViewModelGame ViewModel;
	public UIRecoveryController RecoveryController;

	void InitRecoveryController(bool IsInitDebugNotification = false)
	{
		if(RecoveryController == null)
		{
			RecoveryController = GameObject.FindObjectOfType(typeof(UIRecoveryController)) as UIRecoveryController;
		}

		if (IsInitDebugNotification)
		{
			Debug.Log ("field RecoveryController instantieted");
		}
	}

	void Reset()
	{
		InitViewModel ();
		InitRecoveryController ();
	}

	void InitViewModel(bool IsInitDebugNotification = false)
	{		
		if(ViewModel == null)
		{
			ViewModel = GameObject.FindObjectOfType(typeof(ViewModelGame)) as ViewModelGame;
		}
		
		if (IsInitDebugNotification)
		{			
			Debug.Log ("ViewModel field" + this + " instantieted");
		}
	}

	/// <summary>
	/// The lookups only fill null fields, but the log lines print whether or not a search was
	/// needed.
	/// </summary>
	void Start()
	{
		InitViewModel (true);
		InitRecoveryController (true);
	}
	
	//when a purchase is completed
	public override void OnProductPurchased(string id)
	{
		// The id is a store id and is matched against storeProductId; only a product whose
		// productId equals the Recovery id changes any state, and any other purchase is just
		// logged.
		Debug.Log("Product "+id+" purchased ");

		//get our product by StoreID
		var product = Configs.Current.products.Find(x=> x.storeProductId == id);		

		//null check
		if(product != null && product.productId == Configs.InAppIds.Recovery.ToString())
		{
			//add purchased recoveries
			ViewModel.RootGame.ModelSettings.RecoveryCount += Configs.RecoveryCount;
			//update UI
			RecoveryController.OnRecoveryButtonPress ();
		}
	}

	public override void OnPurchaseError(string message)
	{
		this.ViewModel.RootGame.InfoDialogUI.Show("PURCHASE CANCELED",message, "OK");
		Debug.Log(message);
	}

	public override void OnPurchaseStart(string message)
	{
		this.ViewModel.RootGame.InfoDialogUI.Show ("PAYMENT PROCCESSING", message, "Back");
		Debug.Log(message);
	}

	public override void OnStartRequestProductData (string message)
	{
		this.OnPurchaseStart(message);
	}

	public override void OnPurchaseStop(bool IsError)
	{
		Debug.Log("OnPurchaseStop");
		this.ViewModel.RootGame.InfoDialogUI.Hide();
		if(IsError)
		{
			RecoveryController.ResumeRecovery ();
		}
	}
}
