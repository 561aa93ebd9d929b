using UnityEngine;

/// <summary>
/// Holds a reference to the car's body object.
/// </summary>
public class TrafficParts : MonoBehaviour
{
	public GameObject body;
}
