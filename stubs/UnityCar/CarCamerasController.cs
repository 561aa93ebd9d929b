// Stand-in for the UnityCar example scene's CarCamerasController: switches among its camera views in turn and
// tells listeners the new one; the views render nothing.
using UnityEngine;

public class CarCamerasController : MonoBehaviour
{
	public enum Type { Normal, Far }

	public Type current = Type.Normal;

	public event System.Action<Type> onCameraChange;

	public void ToggleCamera()
	{
		current = current == Type.Normal ? Type.Far : Type.Normal;
		if (onCameraChange != null) onCameraChange(current);
	}
}
