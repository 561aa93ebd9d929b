// Stand-in for the Samsung IAP Unity plugin's event manager: the events SamsungIAPEventListenerGarage joins,
// delivered one frame after the call that caused them, as the real plug-in answers later through Unity messages.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IAPSamsungManager : MonoBehaviour
{
	public static event Action<List<IAPSamsungItem>> retrieveItemInfoSuccessEvent;
	public static event Action<string> retrieveItemInfoFailureEvent;
	public static event Action<List<IAPSamsungItem>> retrievePurchasedItemInfoSuccessEvent;
	public static event Action<string> retrievePurchasedItemInfoFailureEvent;
	public static event Action<string> purchasedItemSuccessEvent;
	public static event Action<string> purchasedItemFailureEvent;

	static IAPSamsungManager instance;
	readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

	// Queues an answer; the manager's Update raises it in the first frame after the one it was posted in.
	static void Post(Action answer)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("IAPSamsungManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<IAPSamsungManager>();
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

	internal static void RetrieveItemInfoSucceeded(List<IAPSamsungItem> items)
	{
		Post(() => { if (retrieveItemInfoSuccessEvent != null) retrieveItemInfoSuccessEvent(items); });
	}

	internal static void RetrievePurchasedItemInfoSucceeded(List<IAPSamsungItem> items)
	{
		Post(() => { if (retrievePurchasedItemInfoSuccessEvent != null) retrievePurchasedItemInfoSuccessEvent(items); });
	}

	internal static void PurchasedItemFailed(string error) { Post(() => { if (purchasedItemFailureEvent != null) purchasedItemFailureEvent(error); }); }
}
