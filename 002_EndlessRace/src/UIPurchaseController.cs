/*
 * Keeps a static Instance, set in Awake, that jumps the purchase scroll bar to a position.
 */
using UnityEngine;

public class UIPurchaseController : MonoBehaviour
{
	public UIScrollBar PurchaseScrollBar;

	public static UIPurchaseController Instance;

	private void Awake()
	{
		Instance = this;
	}

	public void ScrollTo(float pos)
	{
		PurchaseScrollBar.scrollValue = pos;
	}
}
