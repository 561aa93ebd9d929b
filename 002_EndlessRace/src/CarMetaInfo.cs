/*
 * Holds the per-car scene references that other components read through PlayerCar.metaInfo: body
 * parts, wheels, lights, shadow, UI anchor points, effects and number plate meshes. On start it
 * writes this car's saved plate text into every number mesh, or a default string when none is
 * stored. It then asks the car number UI controller to refresh.
 */
using UnityEngine;
using System;

public class CarMetaInfo : MonoBehaviour
{
    public int CarId;
    public String CarName;

    public GameObject CarBody;
    public GameObject CarParentHoodObject;
    public GameObject CarWindows;
    public GameObject CubeMapRendererObject;
    public GameObject CarParentBody;
    public GameObject DnoSalonOther;
    public GameObject Hood;
    /* to differentiate wheel prefabs */

    public GameObject CarWheelFL;
    public GameObject CarWheelFR;
    public GameObject CarWheelBL;
    public GameObject CarWheelBR;

    public GameObject Headlights;
    public GameObject StopLights;
    public GameObject ReverseLights;

    public GameObject CarBottomLighting;

    public FS_ShadowSimple shadow;
    public GameObject Cover;
    public GameObject Root;

    public MeshRenderer[] MeshRenderersForCubemap;

    public GameObject UIBindPoint;
    public GameObject UIDistanceBindPoint;
    public GameObject UISpeedBindPoint;
    public GameObject UIBustedBindPoint;

    /* Used to check which car is visible in Intro and Change Car scene */
    public Transform[] introPoints;
	
	public GameObject deathEffect;
	public GameObject damageEffect;

    public TextMesh[] NumberMeshes;

    /// <summary>
    /// Grows the array by one by copying it into a new array, so every call does a full copy. The
    /// cast throws InvalidCastException when the renderer is not a MeshRenderer.
    /// </summary>
    public void AddMeshRendererToCubemap(Renderer renderer)
    {
        var current = new MeshRenderer[MeshRenderersForCubemap.Length + 1];

        for (int i = 0; i < MeshRenderersForCubemap.Length; i++)
            current[i] = MeshRenderersForCubemap[i];

        current[current.Length - 1] = (MeshRenderer)renderer;

        MeshRenderersForCubemap = current;
    }

    // Use this for initialization
    void Start()
    {
        // The key is "CarNumber" followed by the id, e.g. "CarNumber3" for CarId 3. An empty or
        // missing entry shows the default text instead.
        string number = PlayerPrefs.GetString("CarNumber" + CarId);
        for (int i = 0; i < NumberMeshes.Length; i++)
        {
            NumberMeshes[i].text = String.IsNullOrEmpty(number) ? "WWG" : PlayerPrefs.GetString("CarNumber" + CarId);
        }

        UICarNumberController.Instance.SetCarNumber();
    }
}
