// Stand-in for NGUI 2.x (Tasharen): Localization (key = value language files), UILocalize and LanguageSelection.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Holds the texts of the current language (at first the first of `languages`), read from the TextAsset of
/// that name in `languages` (or Resources.Load(name)). The first one to wake is kept across scene loads; later ones
/// remove themselves.</summary>
public class Localization : MonoBehaviour
{
	static Localization mInstance;

	/// <summary>One `key = value` TextAsset per language, named after the language.</summary>
	public TextAsset[] languages;

	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;

	public static Localization instance
	{
		get
		{
			if (mInstance == null) mInstance = FindObjectOfType(typeof(Localization)) as Localization;
			return mInstance;
		}
	}

	void Awake()
	{
		if (mInstance != null && mInstance != this)
		{
			Destroy(this);
			return;
		}
		mInstance = this;
		DontDestroyOnLoad(gameObject);
		if (mLanguage == null) Load(StartingLanguage());
	}

	/// <summary>Setting it loads that language's file and sends "OnLocalize" (with this) to every live object.</summary>
	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value || !Load(value)) return;
			List<GameObject> targets = new List<GameObject>();
			foreach (Object o in FindObjectsOfType(typeof(MonoBehaviour)))
			{
				GameObject go = ((MonoBehaviour)o).gameObject;
				if (!targets.Contains(go)) targets.Add(go);
			}
			foreach (GameObject go in targets) go.SendMessage("OnLocalize", this);
		}
	}

	/// <summary>The text of the key in the current language, or the key itself when it has none.</summary>
	public string Get(string key)
	{
		if (mLanguage == null) Load(StartingLanguage());
		string val;
		return (key != null && mDictionary.TryGetValue(key, out val)) ? val : key;
	}

	public static string Localize(string key)
	{
		Localization loc = instance;
		return loc != null ? loc.Get(key) : key;
	}

	string StartingLanguage()
	{
		return (languages != null && languages.Length > 0 && languages[0] != null) ? languages[0].name : null;
	}

	bool Load(string language)
	{
		if (string.IsNullOrEmpty(language)) return false;
		TextAsset asset = null;
		if (languages != null)
			foreach (TextAsset a in languages)
				if (asset == null && a != null && a.name == language) asset = a;
		if (asset == null) asset = Resources.Load(language, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogWarning("Localization: no language file named " + language);
			return false;
		}
		mDictionary = new ByteReader(asset).ReadDictionary();
		mLanguage = language;
		return true;
	}
}

/// <summary>Sets its widget from the localized key: a label's text (an input's default text when the label is
/// that input's), or a sprite's name; again on enable and when the language changes.</summary>
public class UILocalize : MonoBehaviour
{
	public string key;

	string mLanguage;
	bool mStarted;

	void OnLocalize(Localization loc)
	{
		if (mLanguage != loc.currentLanguage) Localize();
	}

	void OnEnable()
	{
		if (mStarted && Localization.instance != null) Localize();
	}

	void Start()
	{
		mStarted = true;
		if (Localization.instance != null) Localize();
	}

	public void Localize()
	{
		Localization loc = Localization.instance;
		UIWidget w = GetComponent<UIWidget>();
		UILabel lbl = w as UILabel;
		UISprite sp = w as UISprite;
		if (string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key) && lbl != null) key = lbl.text;
		string val = string.IsNullOrEmpty(key) ? "" : Localization.Localize(key);
		if (lbl != null)
		{
			UIInput input = NGUITools.FindInParents<UIInput>(gameObject);
			if (input != null && input.label == lbl) input.defaultText = val;
			else lbl.text = val;
		}
		else if (sp != null)
		{
			sp.spriteName = val;
			sp.MakePixelPerfect();
		}
		if (loc != null) mLanguage = loc.currentLanguage;
	}
}

/// <summary>Language chooser: Start calls UpdateList (the game's subclass keeps its own list, so the base lists
/// nothing); a selection (the "OnLanguageSelection" message with the name) makes it the current language.</summary>
public class LanguageSelection : MonoBehaviour
{
	void Start()
	{
		UpdateList();
	}

	protected virtual void UpdateList()
	{
	}

	protected virtual void OnLanguageSelection(string language)
	{
		if (Localization.instance != null) Localization.instance.currentLanguage = language;
	}
}
