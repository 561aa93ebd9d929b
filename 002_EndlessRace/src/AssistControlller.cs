using UnityEngine;

public class AssistControlller : MonoBehaviour
{
    public bool state = true;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == (int)MyLayerIndex.PlayerCar) 
        {
            // If moves forward, switch on, otherwise, switch off
            Player.lane.allowPulling = Vector3.Dot(transform.forward, PlayerCar.current.velocity) > 0f ? state : !state;
        }
    }
}
