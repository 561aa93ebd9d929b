/*
 * Each frame maps the car's speed from minSpeed to maxSpeed onto 0 to 1 for the road material's
 * _Balance, so 22.5 gives 0.5 with the defaults.
 */
using UnityEngine;

public class RoadBlur : MonoBehaviour
{
    public float minSpeed;
    public float maxSpeed = 45f;

    Material roadMat;
    
    void Start()
    {
        if (renderer != null)
        {
            roadMat = renderer.material;
        }
    }
    
    void Update()
    {
        if (roadMat != null)
        {
            roadMat.SetFloat("_Balance", Mathf.Clamp01((PlayerCar.current.speed - minSpeed) / (maxSpeed - minSpeed)));
        }
    }
}
