/*
 * Once at start, if the label's text is longer than MaxCharsInLine, moves the element by shift:
 * through the anchor's relative offset when an anchor is set, otherwise by moving the transform's
 * world position.
 */
using UnityEngine;

public class UIShiftTextOffsetByMaxLength : MonoBehaviour {

	public UIAnchor anchor;
	public UILabel label;
	public Vector2 shift;
	public int MaxCharsInLine;
	
	// Use this for initialization
	void Start () 
	{
		// Checked only once at start; later text changes do not move the element again.
		if(label.text.Length > MaxCharsInLine)
		{
			if(anchor != null)
			{
				Debug.Log("anchor: "+anchor);
				anchor.relativeOffset.x += shift.x;
				anchor.relativeOffset.y += shift.y;
				Debug.Log("anchor2: "+anchor);
			}
			else
			{
				transform.position = new Vector3(transform.position.x + shift.x,
												 transform.position.y + shift.y,
												 transform.position.z);
			}
		}
	}
}
