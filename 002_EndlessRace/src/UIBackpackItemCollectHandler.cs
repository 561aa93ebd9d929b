/*
 * Shows a pop-up effect panel when the player picks up an item, collects bonus cash, a runner
 * truck appears or a respawn is bought. ItemCollected picks the panel whose name contains the item
 * type and starts a timed cycle; Update fades and scales it in for PanelFadeInTime, holds it,
 * fades it out over PanelFadeOutTime and then resets it. Repeated cash pickups add to a running
 * total and extend the cycle instead of restarting it. A startTime of zero means no cycle is
 * running.
 */
using UnityEngine;

public class UIBackpackItemCollectHandler : MonoBehaviour 
{
	public float PanelFadeInTime = 1.0f;
	public float VisiblePanelLifetime = 3.0f;
	public float PanelFadeOutTime = 1.0f;
	public float PanelAlphaSteps = 10.0f;
	/// <summary>
	/// Alpha change per frame, recomputed in ItemCollected as PanelFadeInTime / PanelAlphaSteps.
	/// </summary>
	private float PanelFadeInStep = 0.1f;
	
	public UIPanel[] EffectPanels;
	public UILabel CashLable;
	public UILabel RespawnWithdrawLabel;
	
	public float InitialPanelAlpha = 0f;
	private float InitialPanelScale = 0.1f;
	private float NormalPanelScale = 1.0f;
	private float PanelScaleFactor = 0.1f;

	private float duration = 0;
	private float startTime = 0;
	private ItemType collectedItemType = ItemType.Unknown;
	private UIPanel currentPanel = null;
	public UIBringBack uiBringBack;
	
	private float RemainVisibleTime;
	private int cashSum = 0;

	void Reset()
	{
		InitBringBack();
	}

	void Start() 
	{
		InitBringBack();

		// Player.backpack, Player.cash, Player.manager and uiBringBack must all be set here, or
		// subscribing throws.
		Player.backpack.onItem += OnItemCollected;
		Player.cash.onBonusCash += OnItemCacheCollected;
		Player.manager.onRunnerAppeared += OnTruckAppeared;
		uiBringBack.OnRespawnBtnClick += OnRespawn;

		foreach (UIPanel panel in this.EffectPanels)
		{
			panel.transform.localScale = new Vector3(this.InitialPanelScale, this.InitialPanelScale, panel.transform.localScale.z);
		}
	}

	private void InitBringBack()
	{
		if(uiBringBack == null)
			uiBringBack = FindObjectOfType(typeof(UIBringBack)) as UIBringBack;
	}

	private void OnTruckAppeared()
	{
		this.ItemCollected(ItemType.Truck);
	}

	private void OnItemCollected(ItemBase item)
	{
		// Cash items are not shown from this event; cash panels come from the onBonusCash handler.
		if(item.type != ItemType.Cash)
			this.ItemCollected(item.type);
	}
		
	private void OnItemCacheCollected(Cash cash, int amount)
	{
		cashSum += amount;
		CashLable.text = "+" + cashSum + "$";

		// A repeat cash pickup restarts the clock with duration VisiblePanelLifetime +
		// PanelFadeOutTime, so with defaults the panel stays up another 4 seconds instead of a
		// full 5.
		bool sameItemRepeated = collectedItemType == ItemType.Cash;

		if(sameItemRepeated)
		{
			startTime = Time.time;
			duration = VisiblePanelLifetime + PanelFadeOutTime;
		}
		else
            ItemCollected(ItemType.Cash);
	}

	private void OnRespawn(int withdrawAmount)
	{
		if(RespawnWithdrawLabel != null)
			RespawnWithdrawLabel.text = withdrawAmount + " pt";
		this.ItemCollected(ItemType.Respawn);
	}
	
	private void ItemCollected(ItemType itemType)
	{
		for (int i = 0; i < EffectPanels.Length; i++) 
		{
			// Matching is a case-insensitive substring of the enum name; the first matching panel
			// wins, and with no match nothing happens.
			if(EffectPanels[i].name.IndexOf(itemType.ToString(), System.StringComparison.OrdinalIgnoreCase) >= 0)
			{
				//	if item is new or no effects active
				if(itemType != collectedItemType)
				{
					// A repeat of the active type other than cash reaches none of this, so its
					// timer is not extended.
					collectedItemType = itemType;
					
					//	reset old panel if existed
					if(currentPanel != null)
					{
						currentPanel.alpha = InitialPanelAlpha;
						currentPanel.transform.localScale = new Vector3(this.InitialPanelScale, this.InitialPanelScale, currentPanel.transform.localScale.z);
					}
					//	activate current panel
					currentPanel = EffectPanels[i];
					
					// With defaults the step is 1/10 = 0.1 alpha per frame and the cycle lasts 1 +
					// 3 + 1 = 5 seconds.
					PanelFadeInStep = PanelFadeInTime / PanelAlphaSteps;
					
					//	calculate durations
					duration = PanelFadeInTime + VisiblePanelLifetime + PanelFadeOutTime;
					startTime = Time.time;
				}
				break;
			}
		}
	}
	
	void Update ()
	{
		// A positive startTime marks an active cycle; finishing it sets startTime back to 0.
		if(startTime > float.Epsilon)
		{
			float passTime = Time.time - startTime;
			//	Check if time has passed
			float remainTime = duration - passTime;
			
			if(remainTime <= 0)
			{
				ResetValues();
				startTime = 0;
			}
			else 
			{
				//	increase panel alpha if panel not appeared to the end and greater than 0
				if(passTime < PanelFadeInTime)
				{
					// Alpha moves a fixed step per frame, so how far it gets within
					// PanelFadeInTime depends on the frame rate.
					PanelFade(PanelFadeInStep, NormalPanelScale, PanelScaleFactor);
				}
				//	decrease panel alpha until alpha is not 0
				else if( passTime > duration - PanelFadeOutTime)
				{
					if(this.collectedItemType != ItemType.Unknown)
					{
						// Clearing the type when fade-out begins lets the next pickup of the same
						// type start a fresh cycle and restarts the cash total.
						this.collectedItemType = ItemType.Unknown;
						this.cashSum = 0;
					}
					PanelFade(-PanelFadeInStep, 0f, -PanelScaleFactor);
				}
			}
		}
	}

	private void PanelFade(float fadeStep, float scaleLimit, float scaleFactor)
	{
		currentPanel.alpha += fadeStep;
		// Scale changes by scaleFactor per frame until x or y is within 0.02 of scaleLimit; from
		// 0.1 toward 1 in steps of 0.1 that takes 9 frames.
		if(Mathf.Abs(currentPanel.transform.localScale.x - scaleLimit) >= 0.02f)
		{	
			//	Cant compare float values with "==" (== 1f), so compare with delta
			if(Mathf.Abs(currentPanel.transform.localScale.y - scaleLimit) >= 0.02f)
			{
				currentPanel.transform.localScale = 
					new Vector3(currentPanel.transform.localScale.x + scaleFactor, currentPanel.transform.localScale.y + scaleFactor, currentPanel.transform.localScale.z);
			}
		}
	}
	
	private void ResetValues()
	{
		// currentPanel must already have been chosen by ItemCollected.
		currentPanel.alpha = InitialPanelAlpha;
		currentPanel.transform.localScale = new Vector3(this.InitialPanelScale, this.InitialPanelScale, currentPanel.transform.localScale.z);
	}
}
