/*
 * Button click receiver whose OnClick performs no action.
 */
using UnityEngine;

public class WatchReplaysButtonController : MonoBehaviour {

    public void OnClick()
    {
    }
}
