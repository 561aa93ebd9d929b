/*
 * Persistent singleton that chooses, saves and applies a graphics performance profile. On first
 * start, or whenever the saved profile's MigrationVersion differs from this component's, it picks
 * the PerformanceSettings entry whose GPU description matches the device and falls back to entry
 * 0. That choice is stored in PlayerPrefs; otherwise the saved profile is reused. The quality
 * level is applied only while the first scene is loaded.
 */
using UnityEngine;
using System.Text;
using System.Reflection;

public class PerformanceController : MonoBehaviour
{
    /// <summary>
    /// Lists every public field with its value through reflection, for logging.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        {
            foreach (FieldInfo field in GetType().GetFields())
                builder.AppendFormat("| {0} {1} ", field.Name, field.GetValue(this));
        }
        return builder.ToString();
    }
    
    
    public PerformanceSetting[] PerformanceSettings;

    public static readonly string performancePlayerPrefsKey = "performanceSetting";
    public PerformanceSetting CurrentPerfSetting;
    private static PerformanceController _instance;
    public int MigrationVersion = 0;

    public static PerformanceController Instance
    {
        get
        {
            if(_instance == null)
            {
                // An existing scene instance is preferred, and a persistent object is created only
                // when none exists.
                _instance = FindObjectOfType(typeof(PerformanceController)) as PerformanceController;
                if(_instance == null)
                {
                    var singletonGo = new GameObject("_PerformanceController");
                    DontDestroyOnLoad(singletonGo);
                    _instance = singletonGo.AddComponent<PerformanceController>();
                }
            }
            return _instance;
        }
    }


    void Awake()
    {
        // The first instance to wake becomes the singleton and survives scene loads. Any later
        // copy destroys itself, so settings are loaded only once.
        if(_instance == null || _instance == this)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
            LoadPerformanceSettings();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void LoadPerformanceSettings()
    {
        // The inspector-assigned CurrentPerfSetting is the object the saved fields are written
        // into.
        CurrentPerfSetting = PlayerPrefsSerializer.Load<PerformanceSetting>(performancePlayerPrefsKey, CurrentPerfSetting);
        DebugExt.Log("Load: " + CurrentPerfSetting);
        // Raising MigrationVersion in the inspector forces re-detection. For example, a saved
        // profile stamped 1 with the component set to 2 is discarded and chosen again.
        if(CurrentPerfSetting == null || MigrationVersion != CurrentPerfSetting.MigrationVersion)
        {
            CurrentPerfSetting = PerformanceSettings[0];
            // The loop starts at 1 because entry 0 is the default, and the first match on
            // SystemInfo.graphicsDeviceName wins.
            for (int i = 1; i < PerformanceSettings.Length; i++)
            {
                if (PerformanceSettings[i].GpuId.GetDescriptionValue() == SystemInfo.graphicsDeviceName)
                {
                    CurrentPerfSetting = PerformanceSettings[i];
                    break;
                }
            }
            SaveCurrentPerfSetting();
        }
        

        // apply settings
        ApplyCurrentPerfSetting();
    }


    void SaveCurrentPerfSetting()
    {
        if (CurrentPerfSetting != null)
        {
            DebugExt.Log("Settings found: " + CurrentPerfSetting);
            // The version is stamped before saving, so the next load sees a match and keeps the
            // profile.
            CurrentPerfSetting.MigrationVersion = MigrationVersion;
            DebugExt.Log("Save new migration version: " + CurrentPerfSetting.MigrationVersion);
            PlayerPrefsSerializer.Save<PerformanceSetting>(performancePlayerPrefsKey, CurrentPerfSetting);
        }
    }

    void ApplyCurrentPerfSetting()
    {
        // The quality level is applied only when the scene with build index 0 is loaded.
        if(Application.loadedLevel == 0)
        {
            DebugExt.Log("Set queality level: " + CurrentPerfSetting.QualityLvl);
            QualitySettings.SetQualityLevel((int)CurrentPerfSetting.QualityLvl);
            
        }
    }

    void OnDestroy()
    {
        // A destroyed duplicate must not clear the reference held by the real singleton.
        if(_instance == this)
        {
            _instance = null;
        }
    }
}
