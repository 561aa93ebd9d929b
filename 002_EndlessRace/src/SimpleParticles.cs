/*
 * Plays a short puff on a set of particle transforms. From the moment of enabling, each frame
 * moves them up, tweens their scale from one by scaleFactor minus one, and tweens their tint alpha
 * from its starting value down by that same amount, over duration seconds. When the time is up,
 * the object deactivates itself, and OnEnable restarts the clock on reactivation. With no particle
 * transforms, Start disables the component.
 */
using UnityEngine;

public class SimpleParticles : MonoBehaviour
{
    private struct ParticleDesc
    {
        public Material material;

        public Color defColor;
        public float maxAlpha;
    }

    public Transform[] particles;

    public float duration = 2.0f;
    public float upSpeed = 1.0f;
    public float scaleFactor = 2.0f;

    private ParticleDesc[] particleDescs;
    private float timeStart;

    private void Start()
    {
        if (particles != null && particles.Length > 0)
        {
            particleDescs = new ParticleDesc[particles.Length];

            for (var i = 0; i < particleDescs.Length; i++)
            {
                // Reading renderer.material gives each particle its own material instance, so
                // fading one does not change the shared material.
                particleDescs[i].material = particles[i].renderer.material;
                particleDescs[i].defColor = particleDescs[i].material.GetColor("_TintColor");
                particleDescs[i].maxAlpha = particleDescs[i].defColor.a;
            }
        }
        else
            enabled = false;
    }

    private void OnEnable()
    {
        timeStart = Time.time;
    }
    
	private void Update ()
    {
        if (timeStart >= 0)
        {
            float t = Time.time - timeStart;

            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].Translate(Vector3.up * upSpeed * Time.deltaTime);
                // The start value is one and the change is scaleFactor minus one, e.g. 1 and 1 for
                // the default of 2.
                particles[i].localScale = Tween.Apply(Tween.Linear, t, Vector3.one, (scaleFactor - 1) * Vector3.one, duration);

                particleDescs[i].defColor.a = Tween.Apply(Tween.QuadEaseOut, t, particleDescs[i].maxAlpha, -particleDescs[i].maxAlpha, duration);
                particleDescs[i].material.SetColor("_TintColor", particleDescs[i].defColor);
            }

            if (t >= duration)
            {
                gameObject.SetActive(false);
                // A negative start time makes Update do nothing. OnEnable sets a new start time
                // when the object is turned on again.
                timeStart = -1;
            }
        }
	}
}
