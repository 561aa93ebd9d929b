/*
 * Shows a panel with the current competition's localized title and short description. Competition
 * start activates the panel, fills both labels and subscribes to unit changes so the description
 * is re-rendered through UnitsConverter; localization changes refill them while enabled. On
 * competition end the object destroys itself one frame later, and OnDestroy removes all three
 * handlers.
 */
using UnityEngine;
using System.Collections;

public class UICompetitionInfoPanelController : MonoBehaviour 
{
	public GameObject VisiblePanel;
	public UILabel TitleLable;
	public UILabel ShortDescriptionLabel;

	public string  TitleKeyPrefix = "CompName";
	public string  ShortDescriptionKeyPrefix = "CompShortDesc";
	
	void OnLocalize(Localization loc)
	{
		// The null check keeps UpdateAll from reading an index when no competition exists.
		if(enabled && Player.competiton != null)
			UpdateAll();
	}

	void Start () 
	{
		CompetitionBase.OnCompetitionStartEvent += OnCompetitionStart;
		CompetitionBase.onCompetitionEnd += OnCompetitionEnd;
	}
	
	void OnCompetitionStart()
	{
		VisiblePanel.SetActive(true);
		UpdateAll();
		// Removed first, so repeated starts keep one handler; OnDestroy removes it.
		UnitsConverter.instance.onUnitsUpdate -= UpdateText;
		UnitsConverter.instance.onUnitsUpdate += UpdateText;
	}

	private void UpdateAll()
	{
		if(TitleLable != null)
		{
			// The key joins prefix and competition index: index 2 gives "CompName2" with the
			// default prefix.
			TitleLable.text = Localization.Localize(string.Format("{0}{1}", TitleKeyPrefix, Player.competiton.index));
		}
		UpdateText();
	}
	
	private void UpdateText()
	{
		if(ShortDescriptionLabel != null)
		{
			ShortDescriptionLabel.text = UnitsConverter.instance.LocalizeKey(string.Format("{0}{1}", ShortDescriptionKeyPrefix, Player.competiton.index));
		}
	}
	
	void OnCompetitionEnd(CompetitionBase competition, bool success, int rewardIndex) 
	{
		StartCoroutine(HideHelper());
	}

    IEnumerator HideHelper()
    {
        yield return null;
        Destroy(this.gameObject);
    }

	void OnDestroy()
	{
		CompetitionBase.OnCompetitionStartEvent -= OnCompetitionStart;
		CompetitionBase.onCompetitionEnd -= OnCompetitionEnd;
		UnitsConverter.instance.onUnitsUpdate -= UpdateText;
	}
}
