/*
 * Item spawn point on a track piece. With an ObstacleController linked, it waits for that
 * controller's onSpawn: if an obstacle was chosen, the point disables itself; otherwise it spawns.
 * With no controller, it spawns in Start. Spawn rolls probability and checks Player.defines, then
 * instantiates a random itemSet prefab aligned to this point. It can also swap in a mesh, and
 * Update animates the _Key shader value.
 */
using UnityEngine;

public class ItemController : MonoBehaviour {

    public int              probability = 50;
    public ItemSet          itemSet;

    public Mesh             displacementMesh;

    public string[]         defines;
    public string[]         dismissivePrefixes = new string[] { "cmp" };

    public ObstacleController obstacleController;

    // links
    Material mat;

	float randomizer = 0f;

    void Awake()
    {
        if (obstacleController != null)
        {
            // Subscribing in Awake matters: ObstacleController raises onSpawn once, from its
            // Start, and a handler added after that call never runs.
            obstacleController.onSpawn += delegate(bool spawned)
            {
                if (spawned)
                {
                    Disable();
                }
                else
                {
                    Spawn();
                }
            };
        }
    }

    void Start()
    {
        if (obstacleController == null)
            Spawn();
    }

    void Spawn()
    {
        bool enabled = false;
        // Percent roll: probability 50 passes for rolls 0–49; a value of 100 always passes and 0
        // never does.
        if (itemSet != null && itemSet.objects != null && Random.Range(0, 100) < probability)
        {
            // When defines are given, any one symbol found in Player.defines enables the item, and
            // dismissivePrefixes are not checked.
            if (defines != null && defines.Length > 0)
            {
                for (int c = 0; c < defines.Length; c++)
                {
                    if (Player.defines.CheckSymbol(defines[c]))
                    {
                        enabled = true;
                        break;
                    }
                }
            }
            else
            {
                enabled = true;
                // Without defines, the item is on unless any dismissive prefix, cmp by default, is
                // present.
                if (dismissivePrefixes != null && dismissivePrefixes.Length > 0)
                {
                    for (int b = 0; b < dismissivePrefixes.Length; b++)
                    {
                        if(Player.defines.CheckPrefix(dismissivePrefixes[b]))
                        {
                            enabled = false;
                            break;
                        }
                    }
                }
            }
        }

        if (enabled)
        {
            Transform t = ((GameObject)Instantiate(itemSet.objects[Random.Range(0, itemSet.objects.Length)])).transform, m = transform;

            t.parent = m;
            t.position = m.position;
            t.rotation = m.rotation;

            if (displacementMesh != null)
            {
                // The mesh goes to the first MeshFilter found on this object or below it, which
                // need not belong to the new item.
                MeshFilter filter = m.GetComponentInChildren<MeshFilter>();
                if (filter != null)
                {
                    filter.mesh = displacementMesh;
                }
            }
			
			MeshRenderer meshrenderer = m.GetComponentInChildren<MeshRenderer>();

			if(meshrenderer != null && meshrenderer.renderer != null)
			{
				mat =  meshrenderer.renderer.material; 
			}
			randomizer = UnityEngine.Random.Range(0f, 1f);
        }
        else
        {
            Disable();
        }
    }

    public void Disable()
    {
        this.gameObject.SetActive(false);
    }
    
    void Update()
    {
        if (mat != null)
        {
            mat.SetFloat("_Key", randomizer + 0.5f * Time.time);
        }
    }
}
