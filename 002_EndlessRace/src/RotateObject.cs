// Turns a garage pedestal about its axis at RotationSpeed degrees per second; the upgrade cameras speed it up, slow it and turn it round.
using UnityEngine;

public class RotateObject : MonoBehaviour
{
	/// <summary>
	/// The idle speed in degrees per second, which the pedestal starts with and returns to.
	/// </summary>
	public float InitRotationSpeed = 10f;

	/// <summary>
	/// The axis, in the object's own space; Vector3.down turns it the other way.
	/// </summary>
	public Vector3 direction = Vector3.up;

	public float RotationSpeed { get; set; }

	void Awake()
	{
		RotationSpeed = InitRotationSpeed;
	}

	void Update()
	{
		Vector3 step = direction * (RotationSpeed * Time.deltaTime);
		transform.Rotate(step.x, step.y, step.z);
	}

	public void SetSpeed(float speed)
	{
		RotationSpeed = speed;
	}

	public void SetRotationDir(Vector3 dir)
	{
		direction = dir;
	}
}
