/*
 * Places the player car at a random spawn point of the terrain's spawn segment at start. It also
 * runs a timed ethereal state in which the car blinks. Overlapping a traffic-layer object keeps
 * the state alive, and leaving that object restarts the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerSpawner : MonoBehaviour {
    void Start() {
        PositionToSpawn();
        PlayerCar.current.ResetDistance();
        PlayerCar.current.onTrigger += OnTrigger;
        PlayerCar.current.onTriggerBye += OnTriggerBye;
    }

    Transform GetSpawnPoint() {
        GameObject segment = Player.terrain.SpawnSegment;
        TrackSetup setup = segment.GetComponent<TrackSetup>();
        return setup == null ? null : setup.GetRandomSpawnPoint();
    }

    public GameObject Spawn(string name) {
        Object prefab = Resources.Load(name);
        if (prefab == null) {
            Debug.LogWarning("Couldn't find the car: " + name);
            return null;
        }
        return Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
    }

    void PositionToSpawn() {
        Transform pos = GetSpawnPoint();
        if (pos == null) {
            Debug.LogWarning("No spawn point found on the back segment!");
            return;
        }

        PlayerCar.currentTransform.position = pos.position;
        PlayerCar.currentTransform.rotation = pos.rotation;
    }

    bool ethereal  = false;
    bool triggering = false;
    float wentEthereal = 0;

    public float etherealTime = 3;
    public float etherealBlinkInterval = 0.5f;

    public void GoEthereal() {
        // Stopping by name before starting makes a repeat call restart the timer instead of
        // running two blink loops.
        StopCoroutine("Etherial");
        ethereal = true;
        StartCoroutine("Etherial");
    }

    IEnumerator Etherial() {
        wentEthereal = Time.time;
        PlayerCar.current.GoEthereal(true);
        bool show = true;
        // With etherealTime 3, interval 0.5 and no overlap, visibility toggles six times. Then
        // Show(true) and GoEthereal(false) end the state.
        while (Time.time - wentEthereal < etherealTime || triggering) {
            yield return new WaitForSeconds(etherealBlinkInterval);
            PlayerCar.current.Show(show = !show);
        }
        PlayerCar.current.Show(true);
        PlayerCar.current.GoEthereal(false);
        ethereal = false;
    }

    void OnTrigger(GameObject target) {
        if (ethereal) {
            if (target.layer == (int)MyLayerIndex.Traffic) {
                triggering = true;
            }
        }
    }

    void OnTriggerBye(GameObject target) {
        if (ethereal) {
            if (target.layer == (int)MyLayerIndex.Traffic) {
                // Restarts the timer, so the full etherealTime runs again from the moment the car
                // leaves traffic.
                wentEthereal = Time.time;
                triggering = false;
            }
        }
    }
}
