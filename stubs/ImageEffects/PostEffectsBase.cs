// Stand-in for Unity's Standard Assets image effects (PostEffectsBase): a subclass's CheckResources says whether the
// effect can run; one that cannot is disabled at Start. Draws nothing.
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
	protected bool isSupported = true;

	public virtual bool CheckResources()
	{
		return isSupported;
	}

	void Start()
	{
		if (!CheckResources()) enabled = false;
	}
}
