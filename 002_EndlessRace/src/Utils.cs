// The game's small scene helpers: the rigid body a collider belongs to, and a check that references are all unset.
using UnityEngine;

namespace Assets._Common.Scripts
{
	public static class Utils
	{
		/// <summary>
		/// The nearest transform, from t itself up through its parents, that holds a Rigidbody;
		/// null when none does.
		/// </summary>
		public static Transform FindRigidParent(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				if (t.GetComponent<Rigidbody>() != null)
				{
					return t;
				}
			}
			return null;
		}

		/// <summary>
		/// True when every given object is null or destroyed.
		/// </summary>
		public static bool IsNull(params GameObject[] objects)
		{
			foreach (GameObject o in objects)
			{
				if (o != null)
				{
					return false;
				}
			}
			return true;
		}
	}
}
