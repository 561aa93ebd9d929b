// Stand-in for NGUI 2.x (Tasharen): UICamera, the event source; the host delivers clicks, presses, drags and submits through its static methods.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>The camera that saw the current event (the one on the target's layer).</summary>
	public static Camera currentCamera;

	/// <summary>Screen position of the last touch, moved by drags.</summary>
	public static Vector2 lastTouchPosition;

	/// <summary>Sends "OnClick" to the object's scripts.</summary>
	public static void Click(GameObject go)
	{
		Prepare(go);
		go.SendMessage("OnClick");
	}

	/// <summary>Sends "OnPress" with true on press, false on release.</summary>
	public static void Press(GameObject go, bool pressed)
	{
		Prepare(go);
		go.SendMessage("OnPress", pressed);
	}

	/// <summary>Moves the touch by delta and sends "OnDrag" with the delta.</summary>
	public static void Drag(GameObject go, Vector2 delta)
	{
		Prepare(go);
		lastTouchPosition = lastTouchPosition + delta;
		go.SendMessage("OnDrag", delta);
	}

	/// <summary>Submits the object's UIInput (its text goes to the input's receiver as "OnSubmit"), or sends "OnSubmit".</summary>
	public static void Submit(GameObject go)
	{
		Prepare(go);
		UIInput input = go.GetComponent<UIInput>();
		if (input != null) input.Submit();
		else go.SendMessage("OnSubmit");
	}

	static void Prepare(GameObject go)
	{
		Camera cam = NGUITools.FindCameraForLayer(go.layer);
		if (cam != null) currentCamera = cam;
	}
}
