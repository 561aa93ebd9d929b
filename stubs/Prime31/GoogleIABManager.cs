// Stand-in for the Prime31 Google IAB plugin's event manager: the events the game's listeners join, delivered
// one frame after the call that caused them, as the real plug-in answers later through Unity messages.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager instance;
	readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

	// Queues an answer; the manager's Update raises it in the first frame after the one it was posted in.
	static void Post(Action answer)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<GoogleIABManager>();
		}
		instance.pending.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
	}

	void Update()
	{
		List<KeyValuePair<int, Action>> due = pending.FindAll(p => p.Key < Time.frameCount);
		pending.RemoveAll(p => p.Key < Time.frameCount);
		foreach (KeyValuePair<int, Action> p in due)
		{
			try { p.Value(); }
			catch (Exception e) { Debug.LogError(e); }
		}
	}

	internal static void BillingSupported() { Post(() => { if (billingSupportedEvent != null) billingSupportedEvent(); }); }

	internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		Post(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus); });
	}

	internal static void PurchaseFailed(string error) { Post(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }); }

	internal static void ConsumeFailed(string error) { Post(() => { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }); }
}
