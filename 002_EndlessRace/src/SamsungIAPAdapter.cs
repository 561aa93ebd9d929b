using UnityEngine;

/// <summary>
/// No working example yet.
/// </summary>
public class SamsungIAPAdapter : BaseInAppAdapter {
	
}
