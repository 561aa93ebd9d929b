/*
 * On a true value, sets the panel to the configured alpha first, then lets the base visibility
 * binding apply the value.
 */
using System;
using UnityEngine;

[Serializable]
public class NguiVisibilityBindingMakePanelAlpha : NguiVisibilityBinding
{
    public UIPanel panel;
    public float alpha;

    protected override void ApplyNewValue(bool newValue)
    {
        if (newValue)
        {
            panel.alpha = alpha;
        }

        base.ApplyNewValue(newValue);
    }
}
