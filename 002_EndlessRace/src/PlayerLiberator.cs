/*
 * Gives AI cars an extra impulse when the player car hits them, stronger on first contact and
 * weaker on repeated contact. It works only while a player car exists to subscribe to.
 */
using UnityEngine;

public class PlayerLiberator : MonoBehaviour {
    /// <summary>
    /// Prevents subscribing twice, because both OnEnable and Start call Activate. Start retries
    /// when the car was not active at enable time.
    /// </summary>
    bool subscribed = false;

    void Start() {
        Activate();
    }

    void OnEnable() { Activate(); }
    void OnDisable() { Deactivate(); }

    void Activate() {
        if (!subscribed) {
            if (PlayerCar.IsActive()) {
                PlayerCar.current.onCollide += OnCollide;
                PlayerCar.current.onCollideAgain += OnCollideAgain;
                subscribed = true;
            }
        }
    }

    void Deactivate() {
        if (subscribed) {
            if (PlayerCar.IsActive()) {
                PlayerCar.current.onCollide -= OnCollide;
                PlayerCar.current.onCollideAgain -= OnCollideAgain;
                subscribed = false;
            }
        }
    }

    void Push(GameObject target, float strenth) {
        Rigidbody body = target.rigidbody;
        Vector3 center = target.transform.position;
        Vector3 dP = center - PlayerCar.currentTransform.position;
        Vector3 forward = PlayerCar.currentTransform.forward;
        // This is the side sign times the target's mass, so the impulse scales with mass.
        // Mathf.Sign returns 1 for zero, and a mass under 0.1 falls back to 1.
        float signY = Mathf.Sign(Vector3.Cross(forward, dP).y) * body.mass;
        if (Mathf.Abs(signY) < 0.1f) signY = 1;
        // Throttle input scales the push, so zero throttle gives no force and negative throttle
        // pushes the other way.
        float verticalCoef = PlayerCar.drivetain.carController.throttleInput;
        float speedCoef = 1;
        Vector3 force = strenth * verticalCoef * speedCoef * signY *
            (dP.y < 1 ? PlayerCar.currentTransform.right : PlayerCar.currentTransform.forward);
        body.AddForce(force, ForceMode.Impulse);
    }


    void OnCollide(GameObject target, Collision col) {
        if (target.CompareTag("AIDriver")) {
            Push(target, 1.25f);
        }
    }

    void OnCollideAgain(GameObject target, Collision col) {
        if (target.CompareTag("AIDriver")) {
            Push(target, 0.5f);
        }
    }

}
