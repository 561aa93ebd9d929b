/*
 * Sets a panel's alpha to a fixed value when the bound boolean becomes true. A false value leaves
 * the alpha unchanged.
 */
using UnityEngine;

public class NguiAlphaBooleanBinding : NguiBooleanBinding
{
    public UIPanel panel;
    public float alpha;

    void Reset()
    {
        // The editor calls Reset, which fills panel from this object if it is empty.
        GetPanel();
    }

    private void GetPanel()
    {
        if (panel == null)
        {
            panel = GetComponent<UIPanel>();
        }
    }

    protected override void ApplyNewValue(bool newValue)
    {
        if (newValue)
        {
            panel.alpha = alpha;
        }
    }
}
