/*
 * Database access for Competition rows. It creates the table, drops its Id index, reports whether
 * a competition has never been placed and records the best place reached. A persistent singleton
 * gives scenes shared access to it. Table items are flagged for loading only when the active
 * scene's name contains "garage".
 */
using System;
using SimpleSQL;
using UnityEngine;

public class CompetitionModel : SqliteDataAccessModel {
    public bool IsLoadCompetitionTableItems;
    private static CompetitionModel _instance;

    protected override void Start() {
        base.Start();
        // Case-insensitive check on the loaded scene name; in any other scene the flag keeps its
        // current value.
        if(Application.loadedLevelName.IndexOf("garage", StringComparison.OrdinalIgnoreCase) >= 0) {
            IsLoadCompetitionTableItems = true;
        }
    }

    public override void InitTable() {
        dbManager.CreateTable<Competition>();
    }

    public override void DropIndex() {
        string sqlCommand = "DROP INDEX IF EXISTS \"Competition_Id\"";
        dbManager.Execute(sqlCommand);
    }

    /// <summary>
    /// True when no row exists for the key, or when the stored Place is outside 1 to 3, for example
    /// 0.
    /// </summary>
    public bool IsFirstTime(int index) {
        Competition competition = QueryRecordByPrimaryKey<Competition>(index);
        if(competition == null) {
            return true;
        } else {
            return competition.Place < 1 || competition.Place > 3;
        }
    }

    public void UpdatePlace(int competitionId, int place) {
        Competition competition = QueryRecordByPrimaryKey<Competition>(competitionId);

        // Keeps the best, lowest place. Stored 0 with new 3 gives 3, stored 2 with new 1 gives 1,
        // and stored 2 with new 3 stays 2.
        if(competition.Place < 1 || place < competition.Place) {
            competition.Place = place;
        }

        Debug.LogWarning("Place: " + place + "  comp.Place: " + competition.Place);

        // The row is written back even when the place did not change.
        UpdateRecord(competition);
    }

    public static CompetitionModel Instance {
        get {
            if(_instance == null) {
                _instance = FindObjectOfType(typeof(CompetitionModel)) as CompetitionModel;

                if(_instance == null) {
                    GameObject go = new GameObject("_CompetitionModel");
                    // Unlike the other singletons here, the created object survives scene loads.
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<CompetitionModel>();
                }
            }
            return _instance;
        }
    }
}
