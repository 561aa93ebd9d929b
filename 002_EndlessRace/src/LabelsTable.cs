/*
 * Holds a set of UILabel references assigned in the inspector, with no behavior of its own.
 */
using UnityEngine;

public class LabelsTable : MonoBehaviour{
	
	public UILabel[] labels;
	

}
