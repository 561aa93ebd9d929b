/*
 * Copies Player.cash.points into a label every frame, using the UILabel on the same object when
 * none is assigned.
 */
using UnityEngine;

public class UIPoints : MonoBehaviour
{
	public UILabel label;

	void Start()
	{
	    if (label == null)
	    {
	        label = gameObject.GetComponent<UILabel>();
	    }
	}

	void Update()
	{
		label.text = Player.cash.points.ToString();
	}
}
