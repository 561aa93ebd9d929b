// Stand-in for the UnityCar example scene's CarCameras: keeps its camera behind and above mtarget after each frame.
using UnityEngine;

public class CarCameras : MonoBehaviour
{
	public Transform mtarget;
	public float distance = 6f, height = 2.5f;

	void LateUpdate()
	{
		if (mtarget == null) return;
		transform.position = mtarget.position - mtarget.forward * distance + Vector3.up * height;
		transform.LookAt(mtarget, Vector3.up);
	}
}
