/*
 * When the bound value turns true, enables every disabled MonoBehaviour on the target object, then
 * lets the base visibility binding apply the value.
 */
using UnityEngine;

public class NguiVisibilityBindingActivator : NguiVisibilityBinding
{
    public GameObject TargetObjectWithDisabledScripts;

    protected override void ApplyNewValue(bool newValue)
    {
        if(newValue)
        {
            var components = TargetObjectWithDisabledScripts.GetComponents<MonoBehaviour>();

            foreach (var component in components)
            {
                if(!component.enabled)
                    component.enabled = true;
            }
        }

        base.ApplyNewValue(newValue);
    }
}
