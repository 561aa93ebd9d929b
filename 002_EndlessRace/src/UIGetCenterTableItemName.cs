/*
 * When this object's AlphaScreen reports entering the centre, the object's numeric name plus one
 * is passed as the new current level to the view model's CarUpgradeProgressBarsUI.
 */
using UnityEngine;

public class UIGetCenterTableItemName : MonoBehaviour 
{
	public ViewModelGarage ViewModel;
	
#region MonoBehaviour messages

	void Reset() 
	{
		InitViewModel ();
	}
	
	// Use this for initialization
	void Awake () 
	{
		InitViewModel ();
		
		myTransform = this.transform;
	}
	
	void Start()
	{
		// The object name must parse as an integer; a name of "2" sets level 3, and a non-numeric
		// name makes int.Parse throw here.
		int curIdx = int.Parse(myTransform.name);
		
		AlphaScreen screen = this.gameObject.GetComponent<AlphaScreen>();
		
		if (null != screen)
		{
			screen.onEnterCenter += delegate() {
				ViewModel.RootGarage.CarUpgradeProgressBarsUI.SetNewCurrentLevel( curIdx + 1 ) ;
			};
			
			screen.onLeaveCenter += delegate() 
			{
			};
		}
	}
	
	
	void InitViewModel()
	{
		if (null == ViewModel)
		{
			// Only searches the scene when no ViewModelGarage was assigned, so a value set in the
			// Inspector is kept.
			ViewModel =  FindObjectOfType(typeof(ViewModelGarage)) as ViewModelGarage ;
		}
		
	}
#endregion
	

	
#region Public functions

#endregion
	
#region Private functions

#endregion
	
	private Transform myTransform;
	private int pastItemIdx;
}
