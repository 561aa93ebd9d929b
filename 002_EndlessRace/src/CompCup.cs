/*
 * Shows this cup object only after a won competition whose finishing place equals place, and hides
 * it otherwise.
 */
using UnityEngine;

public class CompCup : MonoBehaviour {
    public int place = 1;
    
	void Start () {
        gameObject.SetActive(EndGameArgs.currentArgs.type == EndGameArgs.Type.Competition
                             && EndGameArgs.currentArgs.success && EndGameArgs.currentArgs.place == place);
	}
}
