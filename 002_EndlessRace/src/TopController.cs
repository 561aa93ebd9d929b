using UnityEngine;

/// <summary>
/// Keeps local top-result tables in player preferences: one per competition for times and one for
/// free ride points.
/// </summary>
public class TopController : MonoBehaviour {
    public float[][] compTop;
    public int[] freeTop;

    public char[] delimiters = new char[] { '|' };
    public bool zeroOnStart = false;

    public int compCount = 20;
    public int maxRecords = 10;

    public string compKey = "TopComp";
    public string freeKey = "TopFree";

    void Awake() {
        if (zeroOnStart) Zero();
        Initialize();
    }

    void Start() {
        if (Player.IsActive()) {
            switch (Player.mode.currentMode) {
                case GameMode.CurrentMode.FreeRide:
                    Player.manager.onEndGame += OnEndGame;
                    break;
                case GameMode.CurrentMode.Competition:
                    // Removing first keeps the static event from holding two subscriptions to this
                    // handler.
                    CompetitionBase.onCompetitionEnd -= OnCompetitionEnd;
                    CompetitionBase.onCompetitionEnd += OnCompetitionEnd;
                    break;
                default:
                    break;
            }
        }
    }

    void OnCompetitionEnd(CompetitionBase competition, bool sucess, int rewardIndex) {
        // Competition indexes start at 1 while the tables start at 0.
        if (sucess) AddCompResult(competition.index - 1, competition.resultTime);
    }

    void OnEndGame() {
        AddFreeResult(Player.cash.points);
    }

    void OnDestroy() {
        Commit();
        CompetitionBase.onCompetitionEnd -= OnCompetitionEnd;
    }

    /// <summary>
    /// Initializes this instance by loading data from player preferences.
    /// </summary>
    public void Initialize() {
        // Initialize arrays
        compTop = new float[compCount][];
        freeTop = new int[maxRecords];

        // Fill competition times
        for (int i = 0; i < compCount; i += 1) {
            compTop[i] = new float[maxRecords];
            LoadArray(compTop[i], maxRecords, compKey + i);
        }

        // Fill freeride
        LoadArray(freeTop, maxRecords, freeKey);
    }

    /// <summary>
    /// Commit all current data to the player preferences
    /// </summary>
    public void Commit() {

        // Sanity checks
        if (delimiters == null) delimiters = new char[] { '|' };

        // Save competitions
        if (compTop != null) {
            for (int i = 0; i < compTop.Length; i += 1) {
                SaveArray(compTop[i], compKey + i);
            }
        }
        else Debug.LogWarning("Attempted to save null competition data");

        // Save freeride
        if (freeTop != null) SaveArray(freeTop, freeKey);
        else Debug.LogWarning("Attempted to save null free ride data");
    }

    /// <summary>
    /// Rewrites all current data in player preferences to zeros
    /// </summary>
    public void Zero() {
        // Zero competitions
        for (int i = 0; i < compCount; i += 1) {
            SaveArray(new float[maxRecords], compKey + i);
        }

        // Zero freeride
        SaveArray(new int[maxRecords], freeKey);
    }

    void LoadArray<T>(T[] arr, int count, string key) where T : System.IConvertible {
        string data = PlayerPrefs.GetString(key, null);
        if (data != null) {
            // Split into array of substings
            string[] parts = data.Split(delimiters);
            // Stored data is used only when its item count matches maxRecords, so changing
            // maxRecords ignores old data and the zeros stay.
            if (parts.Length == count) {
                for (int i = 0; i < parts.Length; i += 1) {
                    arr[i] = (T)System.Convert.ChangeType(parts[i], typeof(T));
                }
            }
        }
    }

    void SaveArray<T>(T[] arr, string key) {
        string data = string.Empty;
        for (int i = 0; i < arr.Length; i += 1) {
            // The first delimiter joins values, so "1|2|3" is saved for three items.
            if (i != 0) data += delimiters[0];
            data += arr[i].ToString();
        }
        PlayerPrefs.SetString(key, data);
    }

    void AddCompResult(int comp, float r) {
        AddResult(compTop[comp], r, false);
    }

    void AddFreeResult(int r) {
        AddResult(freeTop, r, true);
    }

    /// <summary>
    /// Inserts val in sorted order and shifts later entries down by one, dropping the last; a zero
    /// entry marks a free slot and ends the search.
    /// </summary>
    void AddResult<T>(T[] arr, T val, bool ascending) where T: System.IComparable {
        // Advance to the position before a new result has to be inserted
        // Break if new value is "empty"
        int i = 0;
        for (; i < arr.Length; i += 1) {
            int v = val.CompareTo(arr[i]);
            // Competition times go lowest first and free ride points highest first; a value equal
            // to an entry goes after it.
            if ((System.Convert.ToInt32(arr[i]) == 0) || (!ascending && v < 0) || (ascending && v > 0)) break;
        }

        // No place for the new value!
        if (i >= arr.Length) return;

        // Write from position
        for (int j = i; j < arr.Length; j += 1) {
            // Swap old and new values
            T t = arr[j];
            arr[j] = val;
            val = t;
        }
    }

    public float GetCompResult(int comp, int item) { return compTop[comp][item]; }
    public int GetFreeResult(int item) { return freeTop[item]; }
}
