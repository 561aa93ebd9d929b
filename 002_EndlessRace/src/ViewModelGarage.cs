/*
 * Scene singleton that creates RootGarage in Awake, binds it to the NGUI root view and exposes it
 * both directly and as the common root; Instance stays null before Awake and after destruction.
 */
using UnityEngine;
using EndlessRace.Common;

public class ViewModelGarage : ViewModelCommon {
	private static ViewModelGarage instance;

	public EndlessRace.Garage.GUI.RootGarage RootGarage { get; protected set; }
	public NguiRootContext View;

    public static ViewModelGarage Instance {
		get {
			return instance;
		}
	}

	void Reset() {
		View = FindObjectOfType(typeof(NguiRootContext)) as NguiRootContext;
	}

	void Awake() {
		RootGarage = new EndlessRace.Garage.GUI.RootGarage();
		View.SetContext(RootGarage);
		instance = this;
	}

    protected override void OnDestroy() {
        base.OnDestroy();
		instance = null;
	}

    public override IRootCommonContext RootCommon {
        get { return RootGarage; }
    }
}
