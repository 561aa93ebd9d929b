/*
 * Reads per-car upgrade progress bars and combines them with the stages installed on the car. The
 * CarUpgradeProgressBars row holds base stat values and per-component factors. A join with
 * CarInstalledUpgrades gives the installed stage for each component, and
 * QueryCarUpgradeProgressBarForCar adds stage times factor onto the base stats. QuerySet carries
 * the joined columns, filled by matching their SQL aliases.
 */
using SimpleSQL;
using UnityEngine;
using EndlessRace;
using EndlessRace.Cars;

/// <summary>
/// Представляет собой класс модели для прогресса улучшения характеристик автомобиля.
/// </summary>
public class CarUpgradeProgressBarsModel : SqliteDataAccessModel
{
    public CarUpgradeProgressBarsModel ()
	{
	}
	
	private static CarUpgradeProgressBarsModel _instance;
	
	public static CarUpgradeProgressBarsModel Instance {
		get{
			if (_instance == null){
				_instance = FindObjectOfType (typeof (CarUpgradeProgressBarsModel)) as CarUpgradeProgressBarsModel;
				if (_instance == null){
					GameObject go = new GameObject ("_CarUpgradeProgressBarsModel");
					_instance = go.AddComponent<CarUpgradeProgressBarsModel>();
				}
			}
			
			return _instance;
		}
	}
	
	override public void InitTable(){
		dbManager.CreateTable<EndlessRace.CarUpgradeProgressBars> ();
	}
	
	public CarUpgradeProgressBars QueryInitialCarUpgradeProgressBars (EndlessRace.Cars.PlayerCar car)
	{
		// Returns the stored row as it is, without any installed-stage bonus.
		return QueryFirstRecordByColumnValue<EndlessRace.CarUpgradeProgressBars> ("CarId", car.Id.ToString ());
	}
	
	public CarUpgradeProgressBars QueryCarUpgradeProgressBarForCar (EndlessRace.Cars.PlayerCar car)
	{
		// Each alias must match a QuerySet property name so the mapper can fill it.
		string sql = "SELECT upbars.Engine as UpBarsEngineFactor, stages.Engine as InstalledEngineStage, " +
			" upbars.Suspension as UpBarsSuspensionFactor, stages.Suspension as InstalledSuspensionStage, " +
			" upbars.Transmission as UpBarsTransmissionFactor, stages.Transmission as InstalledTransmissionStage " +
			" FROM CarUpgradeProgressBars as upbars JOIN CarInstalledUpgrades as stages " +
			" ON upbars.CarId = stages.CarId " +
			" WHERE stages.CarId = upbars.CarId AND " +
			" stages.CarId = ?";
		bool ok;
		QuerySet querySet = dbManager.QueryFirstRecord<QuerySet> (out ok
		                                                          , sql
		                                                          , car.Id);
		// A second, separate read fetches the base row that the joined stages and factors are
		// added to.
		EndlessRace.CarUpgradeProgressBars progress = QueryFirstRecordByColumnValue<EndlessRace.CarUpgradeProgressBars> ("CarId", car.Id.ToString ());
		
		// Engine stage feeds Acceleration, Transmission feeds Speed and Suspension feeds Steering;
		// e.g. Acceleration 10 with engine stage 2 and factor 1.5 becomes 10 + 2 × 1.5 = 13. The
		// totals live only on the returned object, and nothing here writes them back.
		progress.Acceleration += querySet.InstalledEngineStage * querySet.UpBarsEngineFactor;
		progress.Speed += querySet.InstalledTransmissionStage * querySet.UpBarsTransmissionFactor;
		progress.Steering += querySet.InstalledSuspensionStage * querySet.UpBarsSuspensionFactor;
		return progress;
	}

	/// <summary>
	/// Returns the raw joined stages and factors for callers that need them without the stat sums.
	/// </summary>
	public QuerySet QueryCarUpgradeParamters (EndlessRace.Cars.PlayerCar car) {
		string sql = "SELECT upbars.Engine as UpBarsEngineFactor, stages.Engine as InstalledEngineStage, " +
			" upbars.Suspension as UpBarsSuspensionFactor, stages.Suspension as InstalledSuspensionStage, " +
			" upbars.Transmission as UpBarsTransmissionFactor, stages.Transmission as InstalledTransmissionStage " +
			" FROM CarUpgradeProgressBars as upbars JOIN CarInstalledUpgrades as stages " +
			" ON upbars.CarId = stages.CarId " +
			" WHERE stages.CarId = upbars.CarId AND " +
			" stages.CarId = ?";
		bool ok;
		return dbManager.QueryFirstRecord<QuerySet> (out ok
		                                             , sql
		                                             , car.Id);
	}
	
	/// <summary>
	/// Row shape for the join: the int stages come from CarInstalledUpgrades and the float factors
	/// from CarUpgradeProgressBars.
	/// </summary>
	public class QuerySet {
		public int InstalledEngineStage {
			get;
			set;
		}
		
		public int InstalledSuspensionStage {
			get;
			set;
		}

		public int InstalledTransmissionStage {
			get;
			set;
		}
		
		public float UpBarsEngineFactor {
			get;
			set;
		}
		
		public float UpBarsSuspensionFactor {
			get;
			set;
		}
		
		public float UpBarsTransmissionFactor {
			get;
			set;
		}
	}
	
	override public void DropIndex(){
		string sql = "DROP INDEX IF EXISTS \"CarUpgradeProgressBars_CarId\"";
		dbManager.Execute (sql);
	}
}
