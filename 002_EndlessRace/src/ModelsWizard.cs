using UnityEngine;
using SimpleSQL;
using EndlessRace.Cars;

/// <summary>
/// Apply common settings for start games for all cars.
/// </summary>
public class ModelsWizard : MonoBehaviour {

	public enum Actions{
		CreateTablesOnStart,
		CreateAndDropTablesOnStart,
		ResetGameSettings,
		DoNothing
	}
	
	/// <summary>
	/// If the flag is not set, use SimpleSQLManager settings.
	/// </summary>
	public bool RunActions;
	public Actions[] ActionsOnStart;
	
	public GameObject Models;
	
	void Awake(){
		if (!RunActions){
			// Falls back to the database manager's overwrite setting, so a fresh database copy
			// also triggers table setup.
			RunActions = GetComponent<SimpleSQLManager>().overwriteIfExists;
		}
		if (RunActions) {
			if (Models == null){
				Models = GameObject.Find("Models");
			}
			//For each model apply settings
			foreach (Transform m in Models.transform){
				//Iterate all children
				foreach(SqliteDataAccessModel dataAccessModel in m.GetComponents(typeof (SqliteDataAccessModel))){
					//Iterate all game start actions
					foreach(Actions a in ActionsOnStart){
						if (a == Actions.CreateTablesOnStart ||
						    a == Actions.CreateAndDropTablesOnStart){
							//Be sure there using SQL for game start
							if(a == Actions.CreateAndDropTablesOnStart){
								// The drop flag is only ever set here, never cleared by
								// CreateTablesOnStart, so it sticks until DoNothing.
								dataAccessModel.DropTableBeforCreate = true;
							}
							dataAccessModel.CreateTableOnStart = true;
							dataAccessModel.RunSqlFileOnStart = true;
						}
						if (a == Actions.DoNothing){
							dataAccessModel.DropTableBeforCreate = false;
							dataAccessModel.CreateTableOnStart = false;
							dataAccessModel.RunSqlFileOnStart = false;
						}
					}
				}
				//Iterate all game start actions
				foreach(Actions a in ActionsOnStart){
					if (a == Actions.ResetGameSettings){
						// Every child of Models must carry a PlayerSettingsModel when
						// ResetGameSettings is listed, or the cast result is null.
						PlayerSettingsModel model = (PlayerSettingsModel) m.GetComponent(typeof (PlayerSettingsModel));
						model.ResetGameStartsNumber = true;
					}
				}
			}
		}
	}
}
