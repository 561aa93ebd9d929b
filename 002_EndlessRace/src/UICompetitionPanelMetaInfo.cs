/*
 * Holds references to the competition panel's remaining and target labels, with no behaviour of
 * its own.
 */
using UnityEngine;

public class UICompetitionPanelMetaInfo : MonoBehaviour
{
	public UILabel RemainLabel;
	public UILabel TargetLabel;

}
