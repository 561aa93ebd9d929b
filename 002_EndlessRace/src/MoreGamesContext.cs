using UnityEngine;

/// <summary>
/// Start and Update are empty, so attaching this component adds no behavior.
/// </summary>
public class MoreGamesContext : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
