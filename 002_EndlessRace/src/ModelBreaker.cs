/*
 * Dents this object's own mesh on every collision by moving each vertex a random amount within
 * ±depth on each axis, so damage piles up across hits.
 */
using UnityEngine;

public class ModelBreaker : MonoBehaviour
{
    Mesh		mesh = null;
	
    public float  depth = 1f;

	void OnStart()
	{
	}

    /// <summary>
    /// Событие соударения
    /// </summary>
    /// <param name="col"></param>
    void OnCollisionEnter(Collision col)
    {
        MeshFilter fltr = gameObject.GetComponent<MeshFilter>();
        if (fltr != null)
        {
            mesh = fltr.mesh;
        }

        // The mesh field keeps the last mesh found, so this returns only when no MeshFilter has
        // ever been found on the object.
        if (mesh == null)
        {
            Debug.Log(@"No mesh found");
            return;
        }

        Vector3[] v = mesh.vertices;

        //display distortion
        for (int i = 0; i < v.Length; i++)
        {
            v[i].x += UnityEngine.Random.Range(-depth, depth);
            v[i].y += UnityEngine.Random.Range(-depth, depth);
            v[i].z += UnityEngine.Random.Range(-depth, depth);
        }

        mesh.vertices = v;
        mesh.RecalculateBounds();
    }
}
