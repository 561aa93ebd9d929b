/*
 * Loads scenes either directly or through "EmptyScene". LoadLevel stores the target in a static
 * field, and the Start of a LoadingController in the next scene loads that target asynchronously
 * while feeding progress into the slider. The target is "GarageScene" when nothing has been
 * stored.
 */
using UnityEngine;
using System.Collections;

public class LoadingController : MonoBehaviour
{
    private static string _targetScene = "GarageScene";
    public static string targetScene
    {
        get { return _targetScene;}
        private set { _targetScene = value;}
    }

    public static void LoadLevel(string scene, bool fast = false)
    {
        if (fast)
        {
            Application.LoadLevel(scene);
        }
        else
        {
            targetScene = scene;
            Application.LoadLevel("EmptyScene");
        }
    }

    // Use this for initialization
    private void Start()
    {
        Load(targetScene);
    }

    void Load(string name)
    {
        StartCoroutine(LoadWithTimeout(name));
    }

    IEnumerator LoadWithTimeout(string name)
    {
        // Game time is frozen during loading. WaitForEndOfFrame still resumes every frame because
        // it does not depend on timeScale.
        Time.timeScale = 0;
        AsyncOperation op = Application.LoadLevelAsync(name);
        while (!op.isDone)
        {
            // The slider mirrors the operation's progress each frame until loading finishes.
            progress.sliderValue = op.progress;
            yield return new WaitForEndOfFrame();
        }
    }

    public GameObject[] objectsToDestroy;
    public UISlider progress;
}
