/*
 * Scrolls a draggable panel so that a chosen child of table comes into view. SetTarget records an
 * index, and the next Update turns that child's position into a panel offset. It then either jumps
 * there or hands the offset to a SpringPanel for an animated move. Without a UIDraggablePanel the
 * component disables itself and ignores SetTarget.
 */
using UnityEngine;

public class SpringToNextTableItem : MonoBehaviour
{
	public ViewModelGarage ViewModel;
	public Transform table;

	private UIDraggablePanel dpanel;
	private int target = -1;
	private bool instant;
	private Transform myTransform;

	private void Reset()
	{
		ViewModel = (FindObjectOfType(typeof(ViewModelGarage)) as ViewModelGarage);
	}

	private void Awake()
	{
		myTransform = transform;
	}

	private void Start()
	{
		if (ViewModel == null)
		{
			ViewModel = (FindObjectOfType(typeof(ViewModelGarage)) as ViewModelGarage);
		}
		this.dpanel = base.gameObject.GetComponent<UIDraggablePanel>();
		if (this.dpanel == null)
		{
			base.enabled = false;
		}
	}

	private void Update()
	{
		if (this.target >= 0)
		{
			// An index past the last child gives null and only logs a warning; the request is
			// still consumed below.
			Transform item = (this.target < this.table.childCount) ? this.table.GetChild(this.target) : null;
			if (item != null)
			{
				Vector3 targetPosition = this.myTransform.InverseTransformPoint(item.position);
				// Mirroring x gives the panel offset that brings the item across, e.g. an item 200
				// units right becomes x = -200.
				targetPosition.x *= -1f;
				// Only x changes; y and z keep the panel's current local position.
				targetPosition.y = this.myTransform.localPosition.y;
				targetPosition.z = this.myTransform.localPosition.z;
				if (this.instant)
				{
					this.JumpTo(targetPosition);
				}
				else
				{
					// Without a SpringPanel the move falls back to an instant jump.
					SpringPanel springPanel = base.GetComponent<SpringPanel>();
					if (springPanel == null)
					{
						this.JumpTo(targetPosition);
					}
					else
					{
						springPanel.target = targetPosition;
						springPanel.enabled = true;
					}
				}
			}
			else
			{
				Debug.LogWarning("NO ITEM!");
			}
			this.target = -1;
			this.instant = false;
		}
	}

	private void JumpTo(Vector3 pos)
	{
		this.myTransform.localPosition = pos;
		Vector4 clipRange = this.dpanel.panel.clipRange;
		// The clip centre moves opposite to the panel, so the visible window stays put while
		// content slides.
		clipRange.x = -pos.x;
		this.dpanel.panel.clipRange = clipRange;
	}

	public void SetTarget(int newTarget, bool isInstant = false)
	{
		// A request made while another is pending is dropped, so the first call before the next
		// Update wins.
		if (base.enabled && this.target < 0)
		{
			this.target = newTarget;
			this.instant = isInstant;
		}
	}
}
