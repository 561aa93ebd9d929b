/*
 * Moves the lottery scroll bar to a target, either at once or through the ScrollInTime coroutine,
 * which sets IsSpinning while running and fires OnSpinFinished at the end. Also shows the ticket
 * count; Instance is set in Awake.
 */
using System.Collections;
using UnityEngine;

public class UILotteryController : MonoBehaviour
{
	public UIScrollBar LotteryScrollBar;
	public UILabel LotteryTicketsCount;

	public bool IsSpinning { get; private set; }

	public delegate void OnSpinFinishedDelegate();
	public event OnSpinFinishedDelegate OnSpinFinished;

	public static UILotteryController Instance;

	private bool isSpinning;

	private void Awake()
	{
		Instance = this;
	}

	public void ScrollTo(float endPos,bool instant)
	{

		if (LotteryScrollBar == null) return;
		IsSpinning = false;
		if (instant)
		{
			LotteryScrollBar.scrollValue = endPos;
		}
		else
		{
			StartCoroutine(ScrollInTime(LotteryScrollBar.scrollValue,endPos));		
		}
	}

	IEnumerator ScrollInTime(float start,float end)
	{
		var curPos = LotteryScrollBar.scrollValue;
		float t = 0f;
		IsSpinning = true;
		// Loops only while below end, so a target at or behind the current position finishes at
		// once.
		while (LotteryScrollBar.scrollValue < end - 0.001f)
		{
			yield return null;
			// Speed falls as position grows: at 0.25 it is 1/2.5 - 0.08 = 0.32 per second.
			float curSpeed = 1f/(10f*(curPos) ) - 0.08f;
			t += curSpeed*Time.deltaTime;
			// SmoothStep eases in and out and clamps t above 1 to end.
			curPos = Mathf.Lerp(start,end,Mathf.SmoothStep(0.0f, 1.0f ,t));
			LotteryScrollBar.scrollValue = curPos;
		}
		IsSpinning = false;
		if (OnSpinFinished != null) OnSpinFinished();
	}

	public void SetTicketsCount(int count)
	{
		LotteryTicketsCount.text = count.ToString();
	}
}
