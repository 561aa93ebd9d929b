/*
 * Two-state button that shows OnPanel when on and OffPanel when off; clicks flip the state only
 * when IsToggleOnClick is set.
 */
using UnityEngine;

public class UIToggleButton : MonoBehaviour
{
	bool _on = false;
	public GameObject OnPanel;
	public GameObject OffPanel;
	
	public bool IsToggleOnClick = true;
	
	public bool on
    {
        get
        {
            return this._on;
        }

        set
        {
			// Only swaps the two panels; no event is raised on change.
			_on = value;
			
			OnPanel.SetActive(on);
			OffPanel.SetActive(!on);
        }
    }
	
	void Awake()
	{
		// Starts off in Awake, so controllers that assign 'on' in Start take precedence.
		on = false;
	}
	
	void OnClick()
	{
		if(IsToggleOnClick)
		{
			on = !on;
		}
	}
}
