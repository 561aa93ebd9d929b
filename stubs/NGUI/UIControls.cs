// Stand-in for NGUI 2.x (Tasharen): the controls UISlider, UIScrollBar, UIInput and UIImageButton; values and events, no drawing.
// No caller gives a slider a receiver or a change callback, so slider changes are only kept.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	/// <summary>0..1.</summary>
	public float sliderValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UIScrollBar : MonoBehaviour
{
	float mScroll;

	public float scrollValue
	{
		get { return mScroll; }
		set { mScroll = Mathf.Clamp01(value); }
	}
}

/// <summary>Text input: its label shows the text, or defaultText while the text is empty and the input is not
/// selected. Submit sends functionName ("OnSubmit") with the text to eventReceiver, or to its own object.</summary>
public class UIInput : MonoBehaviour
{
	public UILabel label;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	string mText = "";
	string mDefaultText;
	bool mSelected;

	void Awake()
	{
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (mDefaultText == null) mDefaultText = label != null ? label.text : "";
	}

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; UpdateLabel(); }
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value; UpdateLabel(); }
	}

	public bool selected
	{
		get { return mSelected; }
		set { mSelected = value; UpdateLabel(); }
	}

	public void Submit()
	{
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		receiver.SendMessage(functionName, mText);
	}

	void UpdateLabel()
	{
		if (label != null) label.text = (mText.Length == 0 && !mSelected && mDefaultText != null) ? mDefaultText : mText;
	}
}

/// <summary>Button that shows normalSprite, or pressedSprite while pressed, on its target sprite.</summary>
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	void Awake()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
	}

	void OnEnable()
	{
		if (target != null && !string.IsNullOrEmpty(normalSprite)) target.spriteName = normalSprite;
	}

	void OnPress(bool pressed)
	{
		if (target != null) target.spriteName = pressed ? pressedSprite : normalSprite;
	}
}
