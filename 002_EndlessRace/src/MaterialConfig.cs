/*
 * Each frame maps the car's speed into minSpeed..maxSpeed and sets it as "_Balance" on every blur
 * material; e.g. speed 22.5 with range 0..45 gives 0.5.
 */
using UnityEngine;

public class MaterialConfig : MonoBehaviour
{
    public Material[] targetBlurMaterials;
    public float minSpeed;
    public float maxSpeed = 45f;

    void Update()
    {
        if (targetBlurMaterials != null)
        {
            var k = Mathf.Clamp01((PlayerCar.current.speed - minSpeed) / (maxSpeed - minSpeed));

            for (int i = 0; i < targetBlurMaterials.Length; ++i)
            {
                targetBlurMaterials[i].SetFloat("_Balance", k);
            }
        }
    }
}
