/*
 * Each click flips which of the two arrow objects is active.
 */
using Assets._Common.Scripts;
using UnityEngine;

public class ReverseArrows : MonoBehaviour
{
	public GameObject UpArrow;

	public GameObject DownArrow;

	private void OnClick()
	{
		if (Utils.IsNull(new GameObject[]
		{
				this.UpArrow,
				this.DownArrow,
		}))
		{
			Debug.LogWarning("Set arrows in " + base.gameObject);
		}

		// When UpArrow is inactive, DownArrow is hidden and UpArrow shown, whatever DownArrow's
		// state was.
		if (this.UpArrow.activeSelf)
		{
			this.UpArrow.SetActive(false);
			this.DownArrow.SetActive(true);
		}
		else
		{
			this.DownArrow.SetActive(false);
			this.UpArrow.SetActive(true);
		}
	}
}
