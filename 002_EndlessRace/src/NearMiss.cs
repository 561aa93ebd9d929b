/*
 * Detects near misses by raycasting left and right from the player car each physics step. An
 * object hit by a ray is tracked in currentObjs with the last time it was seen. Once it goes
 * unseen for missLag seconds, onNearMiss fires and the object moves to timeoutObjs, where it
 * cannot count again for missTimeout seconds. A collision puts the object straight into timeout
 * with no event, and a speed below minSpeed drops every tracked object.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets._Common.Scripts;

/// <summary>
/// Works with PlayerCar instead of PlayerLane
/// </summary>
public class NearMiss : MonoBehaviour
{
    public delegate void OnNearMiss(GameObject obj);

    public float nearDistance = 2f;
    public float minSpeed = 10f;
    public float missLag = 0.1f;
    public float missTimeout = 5f;

    public Vector3 relativeDetectorOffset = new Vector3(0, 0.8f, 0);
    public LayerMask nearLayer = new LayerMask();

    /// <summary>
    /// Maps each tracked object to the time it was last hit by a ray.
    /// </summary>
    private Dictionary<GameObject, float> currentObjs = new Dictionary<GameObject, float>();
    /// <summary>
    /// Maps each object to the time it entered timeout.
    /// </summary>
    private Dictionary<GameObject, float> timeoutObjs = new Dictionary<GameObject, float>();

    /// <summary>
    /// Reused scratch list, so the dictionaries are only changed after iterating over them.
    /// </summary>
    private List<GameObject> tempObjs = new List<GameObject>();

    public event OnNearMiss onNearMiss;

    private void Start()
    {
        PlayerCar.current.onCollide += OnCollide;
    }

    private void Update()
    {
        Vector3 start = PlayerCar.currentTransform.position + relativeDetectorOffset;
        Debug.DrawLine(start, start + PlayerCar.currentTransform.right * nearDistance, Color.cyan);
        Debug.DrawLine(start, start - PlayerCar.currentTransform.right * nearDistance, Color.cyan);
    }

    private void CheckSide(Vector3 side, List<GameObject> r)
    {
        RaycastHit hit;
        // Only the first hit per side counts, and hits with no rigid parent or already in timeout
        // are ignored.
        if (Physics.Raycast(PlayerCar.currentTransform.position + relativeDetectorOffset, side, out hit, nearDistance, nearLayer.value))
        {
            Transform t = Utils.FindRigidParent(hit.transform);

            if (t != null)
            {
                GameObject g = t.gameObject;
                if (!timeoutObjs.ContainsKey(g))
                {
                    r.Add(g);
                }
            }
        }
    }

    private void FixedUpdate()
    {
        var curTime = Time.time;

        tempObjs.Clear();

        foreach (var kv in timeoutObjs)
        {
            if (curTime - kv.Value >= missTimeout)
            {
                tempObjs.Add(kv.Key);
            }
        }

        for (int i = 0; i < tempObjs.Count; ++i)
        {
            timeoutObjs.Remove(tempObjs[i]);
        }

        if (PlayerCar.current.speed < minSpeed)
        {
            currentObjs.Clear();
            return;
        }

        tempObjs.Clear();

        // While ethereal no new sightings are made, but objects already tracked can still fire
        // once their lag passes.
        if (!PlayerCar.current.isEthereal)
        {
            CheckSide(PlayerCar.currentTransform.right, tempObjs);
            CheckSide(-1f * PlayerCar.currentTransform.right, tempObjs);
        }

        // Re-seeing an object refreshes its time, so the event fires only after it leaves the
        // rays; e.g. with missLag 0.1 and last seen at 3.0, it fires on the first step at 3.1 or
        // later.
        for (int i = 0; i < tempObjs.Count; ++i)
            currentObjs[tempObjs[i]] = curTime;

        tempObjs.Clear();

        foreach (var kv in currentObjs)
        {
            if (curTime - kv.Value >= missLag)
            {
                tempObjs.Add(kv.Key);
                if (onNearMiss != null)
                    onNearMiss(kv.Key);
            }
        }
        
        for (int i = 0; i < tempObjs.Count; ++i)
        {
            currentObjs.Remove(tempObjs[i]);
            timeoutObjs[tempObjs[i]] = curTime;
        }
    }

    private void OnCollide(GameObject target, Collision col)
    {
        if (currentObjs.ContainsKey(target))
            currentObjs.Remove(target);
        timeoutObjs[target] = Time.time;
    }
}
