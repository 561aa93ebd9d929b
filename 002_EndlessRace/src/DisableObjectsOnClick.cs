/*
 * On click, hides every object in the static Objects list and each direct child of parentObject,
 * then shows ActivateTargetAfterClose if it is set. When BackButton is set, it also sends OnClick
 * to it twice: at once, and again after SecondBackButtonClickTimeout seconds (0.4 by default).
 */
using UnityEngine;
using System.Collections;
using System.Runtime;

public class DisableObjectsOnClick : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance and must be filled before any click.
    /// </summary>
    public static GameObject[] Objects;
    public GameObject parentObject;

    public GameObject ActivateTargetAfterClose;
    public GameObject BackButton;
    public GameObject MainPanel;
    public float SecondBackButtonClickTimeout = .4f;
    //Hide all objects in list

    void OnClick()
    {
        DisbaleObjects();

        if (ActivateTargetAfterClose != null) {
            ActivateTargetAfterClose.SetActive(true);
        }
    }

    private void DisbaleObjects()
    {
        foreach (GameObject item in Objects) {
            item.SetActive(false);
        }
        foreach (Transform item in parentObject.transform) {
            item.gameObject.SetActive(false);
        }
        if (BackButton != null) {
            StartCoroutine(ClickBackButton(0));
            StartCoroutine(ClickBackButton(SecondBackButtonClickTimeout));
        }
    }

    IEnumerator ClickBackButton(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Reaches the back button by message name, so any component on it with an OnClick method
        // receives the call.
        BackButton.SendMessage("OnClick");
    }
}
