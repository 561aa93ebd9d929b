/*
 * Moves the assigned object to a fixed position on click, or back to where it was at Awake when
 * restore is set. If go is assigned after Awake, the saved position is zero.
 */
using UnityEngine;

public class GameObjectMover : MonoBehaviour {
	
	public GameObject go;
	
	public Vector3 position;
	
	public bool restore;
	
	private Vector3 savedPosition;
	
	void Awake () {
		
		if(go != null)
		{
			savedPosition = go.transform.position;
		}
	}
	
	void OnClick () {
		if(go != null)
		{
			if(restore)
			{
				go.transform.position = savedPosition;
			}
			else
			{
				go.transform.position = position ;
			}
		}
	}
}
