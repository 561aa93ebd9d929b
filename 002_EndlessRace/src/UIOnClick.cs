/*
 * Turns NGUI's OnClick message into an onClick event; with no subscribers, nothing happens.
 */
using UnityEngine;

public class UIOnClick : MonoBehaviour {
	public delegate void OnClickDelegate();
	public event OnClickDelegate onClick;

	void OnClick() {
		if (onClick != null) {
            onClick();
        }
	}
}
