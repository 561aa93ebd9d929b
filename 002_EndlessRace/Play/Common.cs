// The pieces several scenes hold, built in code: the "Models" object (SimpleSQLManager on the shipped database script,
// the SQL models with their TableName), Localization with the language files, UnitsConverter, PerformanceController,
// PlayerSettingsModel, the quest table, the cars (one CarMetaInfo each) and the car art their models load from Resources.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EndlessRace.Common;
using SimpleSQL;
using UnityEngine;

namespace Play
{
	public static class Common
	{
		/// <summary>A new GameObject under parent (at the root when null), at the local position.</summary>
		public static GameObject Obj(string name, GameObject parent = null, Vector3 position = default(Vector3))
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			go.transform.localPosition = position;
			return go;
		}

		/// <summary>A new GameObject under parent, inactive until a script shows it.</summary>
		public static GameObject Hidden(string name, GameObject parent)
		{
			GameObject go = Obj(name, parent);
			go.SetActive(false);
			return go;
		}

		/// <summary>A new GameObject under parent holding a T.</summary>
		public static T Add<T>(string name, GameObject parent = null) where T : Component
		{
			return Obj(name, parent).AddComponent<T>();
		}

		/// <summary>The "Models" object: the SimpleSQLManager working on the shipped database script (Data/EndlessRace.sql).</summary>
		public static SimpleSQLManager Database()
		{
			SimpleSQLManager db = Add<SimpleSQLManager>("Models");
			db.databaseFile = Text("EndlessRace.sql");
			return db;
		}

		/// <summary>A SQL model on its own child of Models; TableName is the name of the table it serves.</summary>
		public static T Model<T>(SimpleSQLManager db, string tableName) where T : SqliteDataAccessModel
		{
			T model = Add<T>(typeof(T).Name, db.gameObject);
			model.TableName = tableName;
			return model;
		}

		/// <summary>The quest table: a CSVParser on Data/Quests.csv and the QuestData that reads it, on a new object under parent.</summary>
		public static QuestData Quests(string name, GameObject parent)
		{
			CSVParser csv = Add<CSVParser>(name, parent);
			csv.file = Text("Quests.csv");
			return csv.gameObject.AddComponent<QuestData>();
		}

		/// <summary>A TextAsset of a file in Data/.</summary>
		static TextAsset Text(string relativePath)
		{
			string path = Path.Combine(Game.DataFolder, relativePath);
			return new TextAsset(File.ReadAllText(path)) { name = Path.GetFileNameWithoutExtension(path) };
		}

		/// <summary>Localization with every language file of Data/Localization (English first: LanguageIndex 0).</summary>
		public static Localization Languages()
		{
			Localization localization = Add<Localization>("Localization");
			localization.languages = Directory.GetFiles(Path.Combine(Game.DataFolder, "Localization"), "*.txt")
				.Select(TextAsset.FromFile).OrderBy(t => t.name != "English").ThenBy(t => t.name).ToArray();
			return localization;
		}

		public static UnitsConverter Units()
		{
			return Add<UnitsConverter>("UnitsConverter");
		}

		/// <summary>PerformanceController with one (default) performance setting, as its inspector held.</summary>
		public static PerformanceController Performance()
		{
			PerformanceController performance = Add<PerformanceController>("PerformanceController");
			performance.PerformanceSettings = new PerformanceSetting[] { new PerformanceSetting() };
			performance.CurrentPerfSetting = new PerformanceSetting();
			return performance;
		}

		/// <summary>PlayerSettingsModel under parent, with the scene's view model and its background-music AudioSource.</summary>
		public static PlayerSettingsModel Settings(GameObject parent, ViewModelCommon viewModel)
		{
			PlayerSettingsModel settings = Add<PlayerSettingsModel>("PlayerSettingsModel", parent);
			settings.ViewModel = viewModel;
			settings.bgMusic = settings.gameObject.AddComponent<AudioSource>();
			return settings;
		}

		/// <summary>A car "Car_id": CarMetaInfo with its body, windows, hood parent, exhaust parent (CarParentBody), the four
		/// wheel parents and the licence-plate TextMesh. The models put hood, wheels and exhaust in from Resources.</summary>
		public static CarMetaInfo Car(int id, string name, GameObject parent)
		{
			GameObject car = Obj("Car_" + id, parent);
			CarMetaInfo meta = car.AddComponent<CarMetaInfo>();
			meta.CarId = id;
			meta.CarName = name;
			meta.Root = car;
			meta.CarBody = Part("Body", car);
			meta.CarWindows = Part("Windows", car);
			meta.CarParentHoodObject = Obj("Hood", car);
			meta.CarParentBody = Obj("ParentBody", car);
			meta.CarWheelFL = Obj("WheelFL", car, new Vector3(-0.8f, 0.3f, 1.3f));
			meta.CarWheelFR = Obj("WheelFR", car, new Vector3(0.8f, 0.3f, 1.3f));
			meta.CarWheelBL = Obj("WheelBL", car, new Vector3(-0.8f, 0.3f, -1.3f));
			meta.CarWheelBR = Obj("WheelBR", car, new Vector3(0.8f, 0.3f, -1.3f));
			meta.NumberMeshes = new TextMesh[] { Obj("Number", car, new Vector3(0f, 0.4f, -2.1f)).AddComponent<TextMesh>() };
			meta.MeshRenderersForCubemap = new MeshRenderer[0];
			return meta;
		}

		/// <summary>One car per PlayerCar row, in Id order (the models index them by Id - 1), each in its own slot under
		/// parent (the garage parks a car by moving its slot).</summary>
		public static CarMetaInfo[] Cars(SimpleSQLManager db, GameObject parent)
		{
			return db.Query<EndlessRace.Cars.PlayerCar>("SELECT * FROM PlayerCar ORDER BY Id")
				.Select(c => Car(c.Id, c.Name, Obj("CarSlot" + c.Id, parent))).ToArray();
		}

		/// <summary>Registers the car art the models load, for every row of the database: paint and tint materials
		/// (Materials/Paint|Tint/car/car_body|tint_name), wheel and exhaust prefabs (Wheels|Exhaust/car/prefab) and the four
		/// hood stages (Hood/car/car_hood_n, with their painted part named as the hood).</summary>
		public static void RegisterCarArt(SimpleSQLManager db)
		{
			foreach (ArtRow r in Art(db, "CarPaint", "Name")) Material("Materials/Paint/" + r.Car + "/" + r.Car + "_body_" + r.Name);
			foreach (ArtRow r in Art(db, "CarTint", "Name")) Material("Materials/Tint/" + r.Car + "/" + r.Car + "_tint_" + r.Name);
			foreach (ArtRow r in Art(db, "CarWheels", "WheelFL", "WheelFR", "WheelBL", "WheelBR")) Prefab("Wheels/" + r.Car + "/" + r.Name, false);
			foreach (ArtRow r in Art(db, "CarExhaust", "ExhaustPrefab")) Prefab("Exhaust/" + r.Car + "/" + r.Name, false);
			foreach (ArtRow r in db.Query<ArtRow>("SELECT lower(Name) AS Car FROM PlayerCar"))
				for (int stage = 0; stage < 4; stage++) Prefab("Hood/" + r.Car + "/" + r.Car + "_hood_" + stage, true);
		}

		class ArtRow
		{
			public string Car { get; set; }
			public string Name { get; set; }
		}

		static IEnumerable<ArtRow> Art(SimpleSQLManager db, string table, params string[] columns)
		{
			return columns.SelectMany(c => db.Query<ArtRow>("SELECT DISTINCT lower(p.Name) AS Car, t." + c + " AS Name FROM " + table + " t JOIN PlayerCar p ON p.Id = t.CarId"));
		}

		static void Material(string path)
		{
			Host.RegisterResource(path, new Material(Shader.Find("Diffuse")) { name = Path.GetFileName(path) });
		}

		static void Prefab(string path, bool paintedPart)
		{
			string name = Path.GetFileName(path);
			Host.RegisterResource(path, Host.Prefab(() =>
			{
				GameObject go = Part(name, null);
				if (paintedPart) Part(name, go);
				return go;
			}));
		}

		static GameObject Part(string name, GameObject parent)
		{
			GameObject go = Obj(name, parent);
			go.AddComponent<MeshRenderer>();
			return go;
		}
	}
}
