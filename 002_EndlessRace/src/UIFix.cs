using UnityEngine;

/// <summary>
/// Keeps every listed panel active only while the game is paused. Null entries are skipped.
/// </summary>
public class UIFix : MonoBehaviour
{
	public GameObject[] Panels;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		for(int i = 0; i < Panels.Length; i++)
		{
			if(Player.manager.paused)
			{
				if(Panels[i] != null && !Panels[i].activeSelf)
				{
					Panels[i].SetActive (true);
				}
			}
			else
			{
				if(Panels[i] != null && Panels[i].activeSelf)
				{
					Panels[i].SetActive (false);
				}
			}
		}
	}
}
