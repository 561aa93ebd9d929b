/*
 * Fades a UI panel by its horizontal place in the camera view. Near the center it is fully opaque,
 * and it drops linearly to smallAlpha toward the edges. Events fire when the alpha reaches full or
 * leaves it.
 */
using UnityEngine;

public class AlphaScreen : MonoBehaviour
{
	public UIPanel panel;
	
	private float lastAlpha;
	
	private Camera cam;
	private Transform myTransform;
	
	public float screenCenterOffset = 0.2f;
	public float smallAlpha = 0.5f;
	public delegate void OnEnterCenter();
	public event OnEnterCenter onEnterCenter;
	public delegate void OnLeaveCenter();
	public event OnLeaveCenter onLeaveCenter;
	
	void Reset()
	{
		panel = gameObject.GetComponent<UIPanel>();
	}
	
	void Awake()
	{
		myTransform = transform;
		// Without a panel or a camera for its layer, the component disables itself, so Update
		// never runs.
		if (panel == null)
		{
			panel = gameObject.GetComponent<UIPanel>();
			if (panel == null)
			{
				enabled = false;
				return;
			}
		}
		cam = NGUITools.FindCameraForLayer(panel.gameObject.layer);
		if (cam == null)
		{
			enabled = false;
			return;
		}
	}
	
	void Update()
	{
		Vector3 pos = cam.WorldToViewportPoint(myTransform.position);
		
		// With the defaults 0.2 and 0.5, kB = -0.5/-0.3 ≈ 1.67, so alpha = 1.33 − 1.67·d for
		// distance d from the center. That gives 1 at d = 0.2 and 0.5 at the edge.
		float kB = (smallAlpha - 1)/(screenCenterOffset - 0.5f);
		
		panel.alpha = Mathf.Clamp(1f + kB*screenCenterOffset - kB*Mathf.Abs(Mathf.Clamp01(pos.x) - 0.5f), smallAlpha, 1);
		
		// lastAlpha starts at 0, so a panel that begins centered fires onEnterCenter on its first
		// frame.
		if (lastAlpha < 1f && Mathf.Approximately(panel.alpha, 1f) && onEnterCenter != null)
		{
			onEnterCenter();
		}
		
		if (Mathf.Approximately(lastAlpha, 1f) && panel.alpha < 1f && onLeaveCenter != null)
		{
			onLeaveCenter();
		}
		
		lastAlpha = panel.alpha;
	}
}
