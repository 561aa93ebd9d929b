/*
 * Shows panelNext when another event follows, either because nextActive is set or because
 * GameSceneArgs reports more args, and panelEmpty otherwise; a null panel is skipped.
 */
using UnityEngine;

public class EndGameNext : MonoBehaviour {
    public GameObject panelEmpty;
    public GameObject panelNext;
    
    private void Start() {
        bool hasNext = EndGameArgs.currentArgs.nextActive || GameSceneArgs.Instance.HasMoreArgs();

        if (panelEmpty != null) {
            panelEmpty.SetActive(!hasNext);
        }
        if (panelNext != null) {
            panelNext.SetActive(hasNext);
        }
    }
}
