/*
 * Acts as a central lookup. Awake stores this instance as Player.current and caches components
 * from the same GameObject into static fields, except cameraInterface, which is taken from
 * Camera.main. Other scripts such as GameManager, NearMiss and the player effects read these
 * statics, so they are only filled after this Awake and stay null where a component is missing.
 * OnDestroy clears them only while this instance is still current, so destroying an older Player
 * does not wipe a newer one's references. Once the cache is filled, startGame is told that the
 * player is awake.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public static Player current;

    public static GameMode mode;
    public static PlayerLane lane;
    public static InfiniteTerrain terrain;
    public static PlayerEffectController effects;
    public static Cash cash;
    public static DamageCounter damage;
    public static NearMiss nearMiss;
    public static Countdown countdown;
    public static CarLightsController carLights;
    public static PlayerSpawner spawner;
    public static JumpWatcher jump;
    public static ControlController controllers;
    public static GameManager manager;
    public static Busted busted;
    public static FuelController fuel;
    public static Defines defines;
    public static Death death;
    public static BringBackCar bringBack;
    public static CarInterface carInterface;
    public static CameraInterface cameraInterface;
    public static StatisticsController stats;
    public static CompetitionBase competiton;
    public static Backpack backpack;
    public static TrackMode trackMode;
    public static FlightController flight;

    /// <summary>
    /// Optional; if assigned it is notified at the end of Awake, when all statics are already
    /// filled.
    /// </summary>
    public StartGame startGame;

    /// <summary>
    /// True between this Awake and the destruction of the current instance.
    /// </summary>
    public static bool IsActive()
    {
        return current != null;
    }

    private void Awake()
    {
        current = this;

        mode = current.GetComponent<GameMode>();
        lane = current.GetComponent<PlayerLane>();
        terrain = current.GetComponent<InfiniteTerrain>();
        effects = current.GetComponent<PlayerEffectController>();
        cash = current.GetComponent<Cash>();
        damage = current.GetComponent<DamageCounter>();
        nearMiss = current.GetComponent<NearMiss>();
        countdown = current.GetComponent<Countdown>();
        carLights = current.GetComponent<CarLightsController>();
        spawner = current.GetComponent<PlayerSpawner>();
        jump = current.GetComponent<JumpWatcher>();
        controllers = current.GetComponent<ControlController>();
        manager = current.GetComponent<GameManager>();
        busted = current.GetComponent<Busted>();
        fuel = current.GetComponent<FuelController>();
        defines = current.GetComponent<Defines>();
        death = current.GetComponent<Death>();
        bringBack = current.GetComponent<BringBackCar>();
        carInterface = current.GetComponent<CarInterface>();
        cameraInterface = Camera.main.GetComponent<CameraInterface>();
        stats = current.GetComponent<StatisticsController>();
        competiton = current.GetComponent<CompetitionBase>();
        backpack = current.GetComponent<Backpack>();
        trackMode = current.GetComponent<TrackMode>();
        flight = current.GetComponent<FlightController>();

        // standalone scripts
        if (startGame != null)
            startGame.PlayerAwake();
    }

    void OnDestroy()
    {
        // Without this check a replaced Player being destroyed would null the references of the
        // newer one.
        if (current == this)
        {
            current = null;

            mode = null;
            lane = null;
            terrain = null;
            effects = null;
            cash = null;
            damage = null;
            nearMiss = null;
            countdown = null;
            carLights = null;
            spawner = null;
            jump = null;
            controllers = null;
            manager = null;
            busted = null;
            fuel = null;
            defines = null;
            death = null;
            bringBack = null;
            carInterface = null;
            cameraInterface = null;
            stats = null;
            competiton = null;
            backpack = null;
            trackMode = null;
            flight = null;
        }
    }
}
