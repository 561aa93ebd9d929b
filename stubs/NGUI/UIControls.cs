// Stand-in for NGUI 2.x (Tasharen): the controls UISlider, UIScrollBar, UIInput and UIImageButton; values and events, no drawing.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	/// <summary>The slider whose change is being reported.</summary>
	public static UISlider current;

	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public OnValueChange onValueChange;

	float mValue = 1f;

	/// <summary>0..1; a change is reported to onValueChange and, by SendMessage(functionName, value), to eventReceiver.</summary>
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			current = this;
			if (onValueChange != null) onValueChange(v);
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, v);
			current = null;
		}
	}
}

public class UIScrollBar : MonoBehaviour
{
	float mScroll;
	float mSize = 1f;

	public float scrollValue
	{
		get { return mScroll; }
		set { mScroll = Mathf.Clamp01(value); }
	}

	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}
}

/// <summary>Text input: its label shows the text, or defaultText while the text is empty and the input is not
/// selected. Submit sends functionName ("OnSubmit") with the text to eventReceiver, or to its own object.</summary>
public class UIInput : MonoBehaviour
{
	public static UIInput current;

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
		current = this;
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		receiver.SendMessage(functionName, mText);
		current = null;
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
