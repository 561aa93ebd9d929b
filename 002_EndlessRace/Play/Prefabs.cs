// The prefabs GameScene's scripts load or instantiate, built in code and registered as Resources (art is blank, colliders
// are boxes): the driven cars Car_1..Car_6, the road segments 0..63 in the folder InfiniteTerrain reads (with the blank
// day/night geometry TrackMode loads), the traffic cars and the runner truck of the pool, the barrier obstacle and one item
// prefab per ItemType. The road runs along +z, 300 m a segment, 32 m wide, top at y 0; ongoing lanes at x 12, 8, 4 (TrafficLanes
// index 0 is the rightmost, as BringBackCar's rightLane 12 / laneWidth 4), reverse lanes at x -12, -8, -4.
using System.Collections.Generic;
using System.Linq;
using SimpleSQL;
using UnityEngine;

namespace Play
{
	public static class RacePrefabs
	{
		public const string SegmentsFolder = "Segments", DayFolder = "SegmentsDay", NightFolder = "SegmentsNight";
		public const float Length = 300f, HalfWidth = 16f, SpawnZ = -120f;
		public const int SegmentCount = 64, Road = 16, Player = 8, Traffic = 26, Obstacles = 28, Runner = 31;
		static readonly float[] laneX = { 12f, 8f, 4f };

		/// <summary>The fork segments with their TerrainFork triggers (ongoing half, reverse half), which pick the successor.</summary>
		static readonly Dictionary<int, int[]> forks = new Dictionary<int, int[]> { { 36, new[] { 38, 39 } }, { 51, new[] { 53, 54 } } };

		public static GameObject Horizon, Barrier;
		static MultiGameObjectsPoolFillerItem[] trafficPool;
		/// <summary>Item prefabs by name (Cash, CashOrange, Fuel, Repair, Magnate, Invincibility, Oil, Flash, Turbo, Anchor).</summary>
		public static readonly Dictionary<string, GameObject> Items = new Dictionary<string, GameObject>();
		static ItemSet allItems;
		/// <summary>The competitions' own items by item name ("" = any item): the defines ("cmp" + Id) of the Bonus races
		/// (their Param1 item), the FuelDistance races (fuel) and the NoBonus races (any bonus, to keep clear of).</summary>
		static readonly Dictionary<string, List<string>> competitionItems = new Dictionary<string, List<string>>();

		/// <summary>Builds and registers everything once per host (Host.Reset clears the resources).</summary>
		public static void Register(SimpleSQLManager db)
		{
			if (Resources.Load("Car_1") != null) return;
			Items.Clear();
			competitionItems.Clear();
			foreach (Competition c in db.Query<Competition>("SELECT * FROM Competition"))
			{
				string item = c.Type == Competition.Types.Bonus ? ((ItemType)(int)c.Param1).ToString()
					: c.Type == Competition.Types.FuelDistance ? "Fuel" : c.Type == Competition.Types.NoBonus ? "" : null;
				if (item == null) continue;
				if (!competitionItems.ContainsKey(item)) competitionItems[item] = new List<string>();
				competitionItems[item].Add("cmp" + c.Id);
			}
			foreach (EndlessRace.Cars.PlayerCar row in db.Query<EndlessRace.Cars.PlayerCar>("SELECT * FROM PlayerCar ORDER BY Id"))
				Host.RegisterResource("Car_" + row.Id, Host.Prefab(() => Car(row.Id, row.Name)));
			Host.Prefab(() =>
			{
				Horizon = Common.Obj("Horizon");
				// The barrier's root stands where ObstacleController places it; its solid box rises 0.75 m from there.
				Barrier = Box("Barrier", null, Vector3.zero, new Vector3(3f, 1.5f, 1f), false);
				Barrier.GetComponent<BoxCollider>().center = new Vector3(0f, 0.75f, 0f);
				Barrier.layer = Obstacles;
				Item<ItemCash>("Cash", ItemType.Cash, true);
				Item<ItemCashOrange>("CashOrange", ItemType.Cash, true);
				Item<ItemFuel>("Fuel", ItemType.Fuel, false);
				Item<ItemRepair>("Repair", ItemType.Repair, false);
				Item<ItemMagnate>("Magnate", ItemType.Magnate, false);
				Item<ItemInvincibility>("Invincibility", ItemType.Invincibility, false);
				Item<ItemOil>("Oil", ItemType.Oil, false);
				Item<ItemFlash>("Flash", ItemType.Flash, false);
				Item<ItemPowerMult>("Turbo", ItemType.Turbo, false).multiplier = 1.5f;
				Item<ItemPowerMult>("Anchor", ItemType.Anchor, false).multiplier = 0.5f;
				allItems = Common.Add<ItemSet>("AllItems");
				allItems.objects = Items.Values.Concat(new[] { Items["Cash"], Items["Cash"], Items["Cash"] }).ToArray();
				trafficPool = new[]
				{
					Pooled(TrafficType.Family, 6), Pooled(TrafficType.Jeep, 4), Pooled(TrafficType.Light, 4), Pooled(TrafficType.Truck, 3),
					Pooled(TrafficType.Pickup, 4), Pooled(TrafficType.HatchBack, 5), Pooled(TrafficType.Cop, 3), Pooled(TrafficType.Runner, 1)
				};
				return null;
			});
			foreach (KeyValuePair<string, GameObject> item in Items) Host.RegisterResource("Items/" + item.Key, item.Value);
			GameObject geometry = Host.Prefab(() => Common.Obj("Geometry"));
			for (int i = 0; i < SegmentCount; i++)
			{
				int index = i;
				Host.RegisterResource(SegmentsFolder + "/" + i, Host.Prefab(() => Segment(index)));
				Host.RegisterResource(DayFolder + "/" + i, geometry);
				Host.RegisterResource(NightFolder + "/" + i, geometry);
			}
		}

		/// <summary>The traffic pool's filler items, new for each scene (the filler clears its items when destroyed).</summary>
		public static MultiGameObjectsPoolFillerItem[] TrafficPool()
		{
			return trafficPool.Select(i => new MultiGameObjectsPoolFillerItem { prefab = i.prefab, count = i.count }).ToArray();
		}

		/// <summary>A box collider on a new object under parent (a trigger when asked).</summary>
		static GameObject Box(string name, GameObject parent, Vector3 position, Vector3 size, bool trigger)
		{
			GameObject go = Common.Obj(name, parent, position);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = size;
			box.isTrigger = trigger;
			return go;
		}

		/// <summary>The driven car: Common.Car's body with UnityCar's parts (CarDynamics riding 0.5 m above the road),
		/// PlayerCar, the controllers, UpgradeSetup observed on destroy, lights, effects, intro camera points and a solid box
		/// on layer 8, plus a layer-26 trigger the traffic's probes see (as they see each other).</summary>
		static GameObject Car(int id, string name)
		{
			CarMetaInfo meta = Common.Car(id, name, null);
			GameObject car = meta.gameObject;
			car.tag = "Car";
			car.layer = Player;
			BoxCollider solid = car.AddComponent<BoxCollider>();
			solid.center = new Vector3(0f, 0.6f, 0f);
			solid.size = new Vector3(1.6f, 1f, 4.4f);
			Box("Detector", car, new Vector3(0f, 0.8f, 0f), new Vector3(1.6f, 1.4f, 4.4f), true).layer = Traffic;
			Rigidbody body = car.AddComponent<Rigidbody>();
			body.mass = 1300f;
			car.AddComponent<CarDynamics>().rideHeight = 0.5f;
			car.AddComponent<Drivetrain>();
			car.AddComponent<Axles>();
			car.AddComponent<Arcader>();
			car.AddComponent<SoundController>();
			car.AddComponent<ExternalCarController>();
			car.AddComponent<MobileCarController>();
			car.AddComponent<PlayerCar>();
			UpgradeSetup upgrades = car.AddComponent<UpgradeSetup>();
			car.AddComponent<OnDestroyObservable>().Observers = new OnDestroyObserver[] { upgrades };
			meta.Headlights = Common.Hidden("Headlights", car);
			meta.StopLights = Common.Hidden("StopLights", car);
			meta.ReverseLights = Common.Hidden("ReverseLights", car);
			meta.damageEffect = Common.Hidden("DamageSmoke", car);
			meta.deathEffect = Common.Hidden("DeathFire", car);
			meta.introPoints = new Transform[]
			{
				Common.Obj("Intro0", car, new Vector3(4f, 2f, 12f)).transform,
				Common.Obj("Intro1", car, new Vector3(0f, 2.5f, -6f)).transform
			};
			meta.introPoints[0].rotation = Quaternion.Euler(0f, 200f, 0f);
			meta.UIBindPoint = Common.Obj("UIBindPoint", car, new Vector3(0f, 2f, 0f));
			meta.UIDistanceBindPoint = Common.Obj("UIDistanceBindPoint", car, new Vector3(0f, 2f, 0f));
			meta.UISpeedBindPoint = Common.Obj("UISpeedBindPoint", car, new Vector3(0f, 2f, 0f));
			meta.UIBustedBindPoint = Common.Obj("UIBustedBindPoint", car, new Vector3(0f, 2f, 0f));
			meta.shadow = Common.Add<FS_ShadowSimple>("Shadow", car);
			return car;
		}

		/// <summary>An item: its ItemBase subclass with type and magnetic set, a renderer and a 2 m trigger box.</summary>
		static T Item<T>(string name, ItemType type, bool magnetic) where T : ItemBase
		{
			GameObject go = Box(name, null, Vector3.zero, new Vector3(2f, 2f, 2f), true);
			go.GetComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
			go.AddComponent<MeshRenderer>();
			T item = go.AddComponent<T>();
			item.type = type;
			item.magnetic = magnetic;
			Items[name] = go;
			return item;
		}

		/// <summary>A traffic car of the type (the runner truck on layer 31 with its RunnerController, the others on 26): motor,
		/// lane position, obstacle probes, kinematic wheels, lights, shadow and the visibility predicate.</summary>
		static MultiGameObjectsPoolFillerItem Pooled(TrafficType type, int count)
		{
			GameObject car = Box(type.ToString(), null, Vector3.zero, new Vector3(1.6f, 1.4f, type == TrafficType.Runner || type == TrafficType.Truck ? 8f : 4.4f), false);
			car.GetComponent<BoxCollider>().center = new Vector3(0f, 0.8f, 0f);
			car.tag = "AIDriver";
			car.layer = type == TrafficType.Runner ? Runner : Traffic;
			car.AddComponent<Rigidbody>().mass = 1500f;
			TrafficWheels wheels = car.AddComponent<TrafficWheels>();
			wheels.flw = Common.Obj("WheelFL", car, new Vector3(-0.8f, 0.3f, 1.4f)).transform;
			wheels.frw = Common.Obj("WheelFR", car, new Vector3(0.8f, 0.3f, 1.4f)).transform;
			wheels.rlw = Common.Obj("WheelRL", car, new Vector3(-0.8f, 0.3f, -1.4f)).transform;
			wheels.rrw = Common.Obj("WheelRR", car, new Vector3(0.8f, 0.3f, -1.4f)).transform;
			car.AddComponent<TrafficMotor>().wheels = wheels;
			car.AddComponent<TrafficPosition>();
			car.AddComponent<TrafficObstacleDetector>();
			TrafficMetaInfo info = car.AddComponent<TrafficMetaInfo>();
			info.type = type;
			info.shadow = Common.Add<FS_ShadowSimple>("Shadow", car);
			TrafficController controller = car.AddComponent<TrafficController>();
			controller.info = info;
			controller.PoliceLights = type == TrafficType.Cop ? Common.Hidden("PoliceLights", car) : null;
			TrafficLights lights = car.AddComponent<TrafficLights>();
			lights.brakeLights = Common.Hidden("BrakeLights", car);
			lights.headLights = Common.Hidden("HeadLights", car);
			lights.leftTurnSignal = new TrafficTurningLight { light = Common.Hidden("LeftSignal", car) };
			lights.rightTurnSignal = new TrafficTurningLight { light = Common.Hidden("RightSignal", car) };
			Common.Add<MeshRenderer>("Body", car).gameObject.AddComponent<VisibilityPredicate>();
			if (type == TrafficType.Runner)
			{
				RunnerController runner = car.AddComponent<RunnerController>();
				runner.BonusObject = Items["Cash"];
				runner.lightsLeft = new[] { Common.Hidden("BeaconLeft", car) };
				runner.lightsRight = new[] { Common.Hidden("BeaconRight", car) };
			}
			return new MultiGameObjectsPoolFillerItem { prefab = car, count = count };
		}

		/// <summary>Road segment i, centred on its position: the road box (layer 16), TrackSetup with the spawn point in the
		/// middle ongoing lane, the ongoing and reverse TrafficLanes (6 points each) joined by TrackAIDriverController, the
		/// CenterLine "Center/1..6", item spots and obstacle spots on the outer lanes, the competitions' items in the middle
		/// lane (z 0); the fork segments hold the TerrainFork triggers. Segment 0 (the first of a free ride or a story race)
		/// also holds a row with one item of each kind in the middle lane (z -40..104, each spot certain), two barriers in the
		/// right lane (z 0 and 60, certain) and a 3 m ramp of 0.2 m steps over the ongoing lanes that ends at the segment's
		/// end (a jump onto the next one).</summary>
		static GameObject Segment(int index)
		{
			GameObject seg = Common.Obj("Segment " + index);
			Box("Road", seg, new Vector3(0f, -0.5f, 0f), new Vector3(2f * HalfWidth, 1f, Length), false).layer = Road;
			TrackSetup setup = seg.AddComponent<TrackSetup>();
			setup.spawnPoints = new[] { Common.Obj("SpawnPoint", seg, new Vector3(laneX[1], 0.5f, SpawnZ)).transform };
			TrackAIDriverController track = seg.AddComponent<TrackAIDriverController>();
			track.ongoing = Lanes(seg, false);
			track.reverse = Lanes(seg, true);
			GameObject center = Common.Obj("Center", seg);
			CenterLine line = seg.AddComponent<CenterLine>();
			line.points = new Transform[6];
			for (int k = 0; k < 6; k++) line.points[k] = Common.Obj((k + 1).ToString(), center, new Vector3(0f, 0f, -150f + 50f * k)).transform;

			int[] next;
			if (forks.TryGetValue(index, out next))
			{
				TerrainFork right = Fork(seg, 1f, next[0], TerrainFork.LaneDirection.Ongoing);
				TerrainFork left = Fork(seg, -1f, next[1], TerrainFork.LaneDirection.Reverse);
				right.turnOn = new Collider[] { left.GetComponent<Collider>() };
				left.turnOn = new Collider[] { right.GetComponent<Collider>() };
			}
			if (index == 0)
			{
				string[] row = { "Cash", "Fuel", "Repair", "Magnate", "Invincibility", "Oil", "Flash", "Turbo", "Anchor", "CashOrange" };
				for (int k = 0; k < row.Length; k++)
				{
					ItemSet one = Common.Add<ItemSet>("Set", seg);
					one.objects = new[] { Items[row[k]] };
					ItemSpot(seg, new Vector3(laneX[1], 0f, -40f + 16f * k), one, 100);
				}
				Obstacle(seg, 0, 0f, 100, false);
				Obstacle(seg, 0, 60f, 100, false);
				for (int k = 1; k <= 15; k++)
					Box("Ramp" + k, seg, new Vector3(8f, 0.1f * k - 0.5f, 110f + 40f / 15f * (k - 0.5f)), new Vector3(12f, 0.2f * k + 1f, 40f / 15f), false).layer = Road;
			}
			else
			{
				foreach (float x in new[] { laneX[2], -laneX[2], -laneX[1] })
				{
					ItemSpot(seg, new Vector3(x, 0f, -75f), allItems, 50);
					ItemSpot(seg, new Vector3(x, 0f, 75f), allItems, 50);
				}
				Obstacle(seg, 0, 25f, 50, false);
				Obstacle(seg, 0, -25f, 50, true);
				foreach (KeyValuePair<string, List<string>> c in competitionItems)
				{
					ItemSet set = allItems;
					if (c.Key != "")
					{
						set = Common.Add<ItemSet>("Set", seg);
						set.objects = new[] { Items[c.Key] };
					}
					ItemSpot(seg, new Vector3(laneX[1], 0f, 0f), set, 100).defines = c.Value.ToArray();
				}
			}
			return seg;
		}

		/// <summary>Three lanes of 6 points (z -125..125 ongoing, 125..-125 reverse, facing the way the lane runs).</summary>
		static TrafficLanes Lanes(GameObject seg, bool reverse)
		{
			TrafficLanes lanes = seg.AddComponent<TrafficLanes>();
			lanes.reverse = reverse;
			lanes.roadLanes = new TrafficLanes.RoadLane[laneX.Length];
			GameObject folder = Common.Obj(reverse ? "ReverseLanes" : "OngoingLanes", seg);
			for (int l = 0; l < laneX.Length; l++)
			{
				lanes.roadLanes[l] = new TrafficLanes.RoadLane { points = new Transform[6] };
				for (int p = 0; p < 6; p++)
				{
					float z = -125f + 50f * p;
					Transform point = Common.Obj("L" + l + "P" + p, folder, new Vector3(reverse ? -laneX[l] : laneX[l], 0f, reverse ? -z : z)).transform;
					point.rotation = Quaternion.Euler(0f, reverse ? 180f : 0f, 0f);
					lanes.roadLanes[l].points[p] = point;
				}
			}
			return lanes;
		}

		/// <summary>A trigger over half the road (side 1: the ongoing half, -1: the reverse half) 100 m into the segment.</summary>
		static TerrainFork Fork(GameObject seg, float side, int next, TerrainFork.LaneDirection direction)
		{
			TerrainFork fork = Box("Fork" + (side > 0 ? "Right" : "Left"), seg, new Vector3(side * HalfWidth / 2f, 1.5f, 100f), new Vector3(HalfWidth, 3f, 2f), true).AddComponent<TerrainFork>();
			fork.nextSegments = new[] { next };
			fork.direction = direction;
			return fork;
		}

		static ItemController ItemSpot(GameObject seg, Vector3 position, ItemSet set, int probability)
		{
			ItemController spot = Common.Add<ItemController>("ItemSpot", seg);
			spot.transform.localPosition = position;
			spot.itemSet = set;
			spot.probability = probability;
			return spot;
		}

		/// <summary>A barrier spot in outer lane 0 (ongoing x 12, or reverse x -12) at z, keeping traffic off the lane points
		/// around it; its item spot gets an item when no barrier comes.</summary>
		static void Obstacle(GameObject seg, int lane, float z, int rate, bool reverse)
		{
			ObstacleController obstacle = Common.Add<ObstacleController>("ObstacleSpot", seg);
			obstacle.transform.localPosition = new Vector3(reverse ? -laneX[lane] : laneX[lane], 0f, z);
			obstacle.obstacles = new[] { Barrier };
			obstacle.spawnRate = rate;
			obstacle.laneReverse = reverse;
			int p = Mathf.FloorToInt(((reverse ? -z : z) + 150f) / 50f);
			obstacle.excludePoints = new[] { new Vector2(lane, p - 1), new Vector2(lane, p) };
			ItemController item = ItemSpot(seg, obstacle.transform.localPosition, allItems, 50);
			item.obstacleController = obstacle;
		}
	}
}
