using UnityEngine;

/// <summary>
/// связывает обьект с его эталоном
/// </summary>
public class ObjectLink : MonoBehaviour
{
    /// <summary>
    /// эталонный обьект позиция/орьентация которого будут воспроизведены данным
    /// </summary>
    public Transform reference;

    /// <summary>
    /// флаг связывания по оси X
    /// </summary>
    public bool X       = true;
    /// <summary>
    /// флаг связывания по оси Y
    /// </summary>
    public bool Y       = false;
    /// <summary>
    /// флаг связывания по оси Z
    /// </summary>
    public bool Z       = true;

    /// <summary>
    /// флаг связывания по оси PITCH
    /// </summary>
    public bool EX      = false;
    /// <summary>
    /// флаг связывания по оси YAW
    /// </summary>
    public bool EY      = false;
    /// <summary>
    /// флаг связывания по оси ROLL
    /// </summary>
    public bool EZ      = false;

    Transform myTransform = null;

    /// <summary>
    /// The transform is cached in Start, so Update before Start would not run for this component.
    /// </summary>
    void Start()
    {
        myTransform = transform;
    }

    void Update()
    {
        if (reference != null)
        {
            // Only the chosen axes follow the reference; the rest keep this object's values each
            // frame.
            if (X || Y || Z)
            {
                myTransform.position = new Vector3(
                    X ? reference.position.x : myTransform.position.x,
                    Y ? reference.position.y : myTransform.position.y,
                    Z ? reference.position.z : myTransform.position.z);
            }

            // Euler angles are copied per axis, so angles can jump where Unity re-expresses the
            // same rotation differently.
            if (EX || EY || EZ)
            {
                myTransform.eulerAngles = new Vector3(
                    EX ? reference.eulerAngles.x : myTransform.eulerAngles.x,
                    EY ? reference.eulerAngles.y : myTransform.eulerAngles.y,
                    EZ ? reference.eulerAngles.z : myTransform.eulerAngles.z);
            }
        }
    }
}
