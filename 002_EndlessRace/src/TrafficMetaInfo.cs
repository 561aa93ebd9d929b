/*
 * Holds a traffic car's type and shadow reference for other scripts.
 */
using UnityEngine;

public class TrafficMetaInfo : MonoBehaviour
{
	public TrafficType type;
	public FS_ShadowSimple shadow;
}
