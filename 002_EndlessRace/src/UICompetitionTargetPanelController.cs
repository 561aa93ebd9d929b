/*
 * Shows a live competition HUD. When a competition starts, it subscribes to the competition's
 * update callback and reveals the remaining-time panel. It then creates one row panel per update
 * type (bonus, distance, near miss) the first time that type is reported, stacking rows downward
 * by NextPositionOffset. Each update writes current and target values into that row's labels, with
 * distance values passed through UnitsConverter. Update refreshes the remaining-time counter every
 * frame and relocalizes its caption only when the reported place changes; when the competition
 * ends, the whole object is destroyed a frame later.
 */
using UnityEngine;
using System.Collections;

public class UICompetitionTargetPanelController : MonoBehaviour
{
	public GameObject ContainerPanel;
	public GameObject DistancePanelPrefab;
	public GameObject BonusPanelPrefab;
	public GameObject NearmissPanelPrefab;
    public GameObject RemainTimePanel;

    public UILabel RemainTimeTargetText;
    public UILabel RemainTimeLabel;
    UILocalize RemainTimeTargetTextLoc;
	
	/// <summary>
	/// Step between stacked rows: with the default (0, -43) the first row sits at local (0,0), the
	/// second at (0,-43), the third at (0,-86).
	/// </summary>
	public Vector2 NextPositionOffset = new Vector2(0, -43);
	
	/// <summary>
	/// Local position for the next created row; starts at zero and only ever advances by
	/// NextPositionOffset.
	/// </summary>
	Vector2 NextPanelPosition;
	bool IsBonusPanelInstantiated;
	bool IsDistancePanelInstantiated;
	bool IsNearMissPanelInstantiated;
	
	GameObject bonusPanelInstance;
	GameObject distancePanelInstance;
	GameObject nearmissPanelInstance;

    /// <summary>
    /// Starts at -1 so the first Update always assigns a caption key, whatever place is reported.
    /// </summary>
    private int lastPlace = -1;
	
	void Start()
	{
		// Static events; the matching removals in OnDestroy keep a destroyed panel from still
		// receiving them.
		CompetitionBase.OnCompetitionStartEvent += OnCompetitionStart;
        CompetitionBase.onCompetitionEnd += OnCompetitionEnd;

        RemainTimeTargetTextLoc = RemainTimeTargetText.GetComponent<UILocalize>();
    }
	
	void OnCompetitionStart()
	{	
		Player.competiton.onCompetitionUpdate += OnCompetitionUpdate;	
        RemainTimePanel.SetActive(true);
	}
	
	void OnCompetitionUpdate(CompetitionBase.UpdateType type, float current, float target)
	{
		// Receives the unit text from LocalizeDistance, which is discarded, so distance rows show
		// only the number.
		string dummy;
		
		if(type == CompetitionBase.UpdateType.Bonus)
		{
			if(!IsBonusPanelInstantiated)
			{
				bonusPanelInstance = InstantiatePanel(BonusPanelPrefab);
				IsBonusPanelInstantiated = true;
			}
			
			ShowRemainAndTargetValues(bonusPanelInstance.GetComponent<UICompetitionPanelMetaInfo>(), current.ToString(), target.ToString());
		}
		else if(type == CompetitionBase.UpdateType.Distance)
		{
			if(!IsDistancePanelInstantiated)
			{
				distancePanelInstance = InstantiatePanel(DistancePanelPrefab);
				IsDistancePanelInstantiated = true;
			}
			
			ShowRemainAndTargetValues(distancePanelInstance.GetComponent<UICompetitionPanelMetaInfo>(),
									  UnitsConverter.instance.LocalizeDistance(current, out dummy),
									  UnitsConverter.instance.LocalizeDistance(target, out dummy));

		}
		else if(type == CompetitionBase.UpdateType.NearMiss)
		{
			if(!IsNearMissPanelInstantiated)
			{
				nearmissPanelInstance = InstantiatePanel(NearmissPanelPrefab);
				IsNearMissPanelInstantiated = true;
			}
			
			ShowRemainAndTargetValues(nearmissPanelInstance.GetComponent<UICompetitionPanelMetaInfo>(), current.ToString(), target.ToString());
		}
	}
	
	void OnCompetitionEnd(CompetitionBase competition, bool success, int rewardIndex)
	{
		StartCoroutine(HideHelper());	
	}
	
	IEnumerator HideHelper()
	{
		// Destruction is put off by one frame, so it does not run inside the onCompetitionEnd
		// callback.
		yield return null;

		Destroy(gameObject);
	}
	
	GameObject InstantiatePanel(GameObject prefab)
	{
		GameObject instance = (GameObject)Instantiate(prefab);
		
		// Parent is set before localPosition so the position is relative to ContainerPanel; scale
		// is forced to 1 afterwards because reparenting keeps the world scale.
		instance.transform.parent = ContainerPanel.transform;
		instance.transform.localPosition = NextPanelPosition;
		instance.transform.localScale = new Vector3(1, 1, 1);
		
		NextPanelPosition = NextPanelPosition + NextPositionOffset;
		
		return instance;
	}
	
	void ShowRemainAndTargetValues(UICompetitionPanelMetaInfo meta, string remain, string target)
	{
		if(meta.RemainLabel != null) 
		{
			meta.RemainLabel.text = remain;
		}
		
		if(meta.TargetLabel != null) 
		{ 
			meta.TargetLabel.text = target; 
		}
	}
	
	string FormatDistanceValue(float distance)
	{
		return distance < 1000f ? string.Format("{0:N0}", distance) : string.Format("{0:N1}", Mathf.Floor(distance / 100f) / 10f);
	}
	
	void Update()
	{
		if (Player.competiton == null) return;
        CompetitionBase.ClosestRemainTime ct = Player.competiton.closestRemainTime;
        // Time is shown rounded to whole seconds, e.g. 12.6 becomes "13".
        RemainTimeLabel.text = ct.time.ToString("0");
        if (lastPlace != ct.place)
        {
            // Places 0, 1 and 2 choose a place-specific key; any other place value falls back to
            // "REMAIN TIME".
            string key = "REMAIN TIME";
            switch (ct.place)
            {
                case 0:
                    key = "First place time";
                    break;
                case 1:
                    key = "Second place time";
                    break;
                case 2:
                    key = "Third place time";
                    break;
            }
            RemainTimeTargetTextLoc.key = key;
            RemainTimeTargetTextLoc.Localize();
            lastPlace = ct.place;
        }
    }
	
	void OnDestroy()
	{
        CompetitionBase.OnCompetitionStartEvent -= OnCompetitionStart;
        CompetitionBase.onCompetitionEnd -= OnCompetitionEnd;
    }
}
