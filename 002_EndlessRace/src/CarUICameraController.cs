/*
 * Places a UI element at one of the player car's UI anchor points, chosen by BindPointType. Start
 * reads that anchor's local position once from PlayerCar.metaInfo. Update then scales it by half
 * the UIRoot's active height every frame, unless the element is flagged as 2D UI.
 */
using UnityEngine;

public class CarUICameraController : MonoBehaviour {
	public enum BindPointTypes { Effects, Distance, Speed, Busted, Fuel};
	/// <summary>
	/// Stays zero if BindPointType matches no case in Start.
	/// </summary>
	Vector3 localPosition = Vector3.zero;
	
	public BindPointTypes BindPointType;

	public bool Is2dUI = false;

	private UIRoot root;
	private Transform myTransform;

	void Start () {
		root = transform.root.GetComponent<UIRoot>();
		myTransform = transform;

		switch (BindPointType) {
			case BindPointTypes.Effects: {
				localPosition = PlayerCar.metaInfo.UIBindPoint.transform.localPosition;
				break;
			}
			case BindPointTypes.Distance: {
				localPosition = PlayerCar.metaInfo.UIDistanceBindPoint.transform.localPosition;
				break;
			}
			case BindPointTypes.Speed: {
				localPosition = PlayerCar.metaInfo.UISpeedBindPoint.transform.localPosition;
				break;
			}
			case BindPointTypes.Busted: {
				localPosition = PlayerCar.metaInfo.UIBustedBindPoint.transform.localPosition;
				break;
			}
			case BindPointTypes.Fuel: {
				localPosition = PlayerCar.metaInfo.UIBustedBindPoint.transform.localPosition;
				break;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if(!Is2dUI)
		{
            // An anchor at (0.2, 0.4, 0) with an activeHeight of 720 puts the element at (72, 144,
            // 0).
            myTransform.localPosition = 0.5f * root.activeHeight * localPosition;
		}
	}
}
