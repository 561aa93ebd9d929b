/*
 * Slides this object from its start position to endPoint with a bounce ease, but only on end
 * screens whose EndGameArgs type matches type. The slide starts once Time.time reaches timeOffset
 * and lasts duration seconds, after which the component disables itself.
 */
using UnityEngine;

public class SlidingDescription : MonoBehaviour {
    public EndGameArgs.Type type;
    public int index = 0;
    private Vector3 startPoint;
    private Vector3 deltaPoint;
    public Transform endPoint;
    
    public float timeOffset = 0.0f;
    public float duration = 0.0f;

    private float startTime;
    private Transform myTransform;

    private void Start() {
        if (EndGameArgs.currentArgs.type != type) {
            // On a non-matching end screen Update never runs, so the object stays where it is.
            enabled = false;
            return;   
        }

        myTransform = transform;
        // Time.time counts from application start, so timeOffset is an absolute time, not a delay
        // after Start.
        startTime = timeOffset;
        startPoint = myTransform.position;
        // Tween.Apply takes a start and a change, so the full offset to endPoint is stored, not
        // the end point.
        deltaPoint = endPoint.position - startPoint;
    }

    private void Update() {
        float currentTime = Time.time;
        if (currentTime < startTime) {
            return;
        }

        var delta = currentTime - startTime;
        myTransform.position = Tween.Apply(Tween.BounceEaseOut, delta, startPoint, deltaPoint, duration);

        // The final frame is positioned before the component stops, and a Quest slide also calls
        // ReadyQuest.
        if (delta >= duration) {
            switch (type) {
                case EndGameArgs.Type.Quest:
                    ReadyQuest();
                    break;
            }
            enabled = false;
        }
    }

    private void ReadyQuest() {
    }
}
