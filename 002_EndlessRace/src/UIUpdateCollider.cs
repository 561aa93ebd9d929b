/*
 * Every frame, also in edit mode, sizes this object's BoxCollider to the target's local scale
 * times sizeoffset and centres it on the target's local position. When the target carries a
 * UISlicedSprite, the centre is moved by half the size away from the sprite's pivot so the box
 * covers the sprite, and depth is added to z.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Helper/ColliderUpdater")]

public class UIUpdateCollider : MonoBehaviour
{
	public Vector2 sizeoffset = new Vector2(1,1);
	public Transform targetTransform;
	private BoxCollider cachedCollider;
	public float depth = 0f;
	
	void Start ()
	{
	  // With no assigned target, a child named "Background" is used.
	  if(targetTransform==null)
	  {
	     targetTransform = transform.FindChild("Background");
	  }
	
	  if (GetComponent<BoxCollider>()!=null)
	  {
	     cachedCollider= GetComponent<BoxCollider>();
	  }
	}
	
	void Update ()
	{
		if (targetTransform != null)
		{
		// E.g. sizeoffset (1,1) and scale (200,40,1) give a 200 by 40 by 1 box; the z size takes
		// the scale without any offset.
		cachedCollider.size=new Vector3(sizeoffset.x*targetTransform.localScale.x,sizeoffset.y*targetTransform.localScale.y, targetTransform.localScale.z);
		cachedCollider.center=targetTransform.localPosition;
		
		if (targetTransform.GetComponent<UISlicedSprite>()!=null)
		{
			if (targetTransform.GetComponent<UISlicedSprite>().pivot==UIWidget.Pivot.Bottom)
			{
				// Bottom pivot: the sprite extends upward from its position, so the centre moves
				// up by half the height, e.g. +20 for a height of 40.
				cachedCollider.center=cachedCollider.center+new Vector3(0,sizeoffset.y*targetTransform.localScale.y/2,depth);
			}
			else if (targetTransform.GetComponent<UISlicedSprite>().pivot==UIWidget.Pivot.BottomLeft)
			{
				// BottomLeft: moved right and up by half the width and height, e.g. (+100, +20)
				// for a 200 by 40 sprite.
				cachedCollider.center=cachedCollider.center+new Vector3(sizeoffset.x*targetTransform.localScale.x/2, sizeoffset.y*targetTransform.localScale.y/2,depth);
			}
			else if (targetTransform.GetComponent<UISlicedSprite>().pivot==UIWidget.Pivot.BottomRight)
			{
				cachedCollider.center=cachedCollider.center+new Vector3(sizeoffset.x*targetTransform.localScale.x/-2, sizeoffset.y*targetTransform.localScale.y/2,depth);
			}
			else if (targetTransform.GetComponent<UISlicedSprite>().pivot==UIWidget.Pivot.Top)
			{
				// Top pivots move the centre down by half the height; Right pivots move it left by
				// half the width.
				cachedCollider.center=cachedCollider.center+new Vector3(0,sizeoffset.y*targetTransform.localScale.y/-2,depth);
			}
			else if (targetTransform.GetComponent<UISlicedSprite>().pivot==UIWidget.Pivot.TopLeft)
			{
				cachedCollider.center=cachedCollider.center+new Vector3(sizeoffset.x*targetTransform.localScale.x/2, sizeoffset.y*targetTransform.localScale.y/-2,depth);
			}
			else if (targetTransform.GetComponent<UISlicedSprite>().pivot==UIWidget.Pivot.TopRight)
			{
				cachedCollider.center=cachedCollider.center+new Vector3(sizeoffset.x*targetTransform.localScale.x/-2, sizeoffset.y*targetTransform.localScale.y/-2,depth);
			}
			else if (targetTransform.GetComponent<UISlicedSprite>().pivot==UIWidget.Pivot.Left)
			{
				cachedCollider.center=cachedCollider.center+new Vector3(sizeoffset.x*targetTransform.localScale.x/2, 0,depth);
			}
			else if (targetTransform.GetComponent<UISlicedSprite>().pivot==UIWidget.Pivot.Right)
			{
				cachedCollider.center=cachedCollider.center+new Vector3(sizeoffset.x*targetTransform.localScale.x/-2, 0,depth);
			}
			else if (targetTransform.GetComponent<UISlicedSprite>().pivot==UIWidget.Pivot.Center)
			{
				// Center adds only depth; pivots not listed here get no shift at all, not even
				// depth.
				cachedCollider.center=cachedCollider.center+new Vector3(0,0,depth);
			}
		}
     }
	}
}
