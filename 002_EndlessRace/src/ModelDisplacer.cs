using UnityEngine;

/// <summary>
/// не дает объекту завалиться "в себя"
/// действует как коллайдер скрипт всегда должен висеть на родителе объекта
/// </summary>
public class ModelDisplacer : MonoBehaviour
{
    public GameObject           target              = null;

    /// <summary>
    /// родительский обьект в фейках грузовиков
    /// отвечает за эфекты соударения
    /// </summary>
    public ParticleSystem       particleSystem      = null;

    /// <summary>
    /// минимальный импулс соударения игрока
    /// </summary>
    public float                minImpactSqr        = 200f;

    void OnCollisionEnter(Collision col)
    {
        if (gameObject.activeSelf)
        {
            Process(col.gameObject, col.relativeVelocity);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (gameObject.activeSelf)
        {
            Process(col.gameObject, Vector3.zero);
        }
    }

    void Process(GameObject go, Vector3 rvel)
    {
        // Only the player layer counts; trigger contacts pass a zero velocity, so with a positive
        // minImpactSqr they never pass.
        if (go.layer != (int)Layer.Player || rvel.sqrMagnitude < minImpactSqr)
        {
            return;
        }

        // Оторвали
        gameObject.SetActive(false);
        if (target != null)
        {
            target.SetActive(true);
        }
    }
}
