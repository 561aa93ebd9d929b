/*
 * Subclass of ReplacePanel that adds no members or overrides.
 */
using UnityEngine;

public class ButtonUpgradeReplacePanel : ReplacePanel
{
}
