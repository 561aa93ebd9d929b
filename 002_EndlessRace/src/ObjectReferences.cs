/*
 * Holds a list of GameObject references assigned in the inspector.
 */
using UnityEngine;

public class ObjectReferences : MonoBehaviour
{
    public GameObject [] GameObjectReferences;
}
