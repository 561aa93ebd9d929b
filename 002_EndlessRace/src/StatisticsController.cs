/*
 * Collects driving statistics for one run from player events and advances achievements as
 * thresholds are crossed. When the game ends, it writes the run's totals once. Start, which Unity
 * runs before the first Update, subscribes to events, finds the view model, reads which
 * achievements are still open and loads the stored total distance. Update checks speed every frame
 * and calls LazyUpdate about once per lazyTimeout seconds for the distance checks. Each
 * achievement flag is cleared only when UpdateCount returns true, so a false return leaves the
 * achievement to be tried again at the next check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EndlessRace;
using EndlessRace.Game.GUI;

public class StatisticsController : MonoBehaviour {
    const string keySpeed1 = "achv_driving_1";
    const string keySpeed2 = "achv_driving_2";
    const string keySpeed3 = "achv_driving_3";

    const string keyDrive1 = "achv_driving_10";
    const string keyDrive2 = "achv_driving_11";
    const string keyDrive3 = "achv_driving_12";

    const string keyDistance1 = "achv_driving_4";
    const string keyDistance2 = "achv_driving_5";
    const string keyDistance3 = "achv_driving_6";
    const string keyDistance4 = "achv_driving_7";
    const string keyDistance5 = "achv_driving_8";
    const string keyDistance6 = "achv_driving_9";

    const string keyEarn1 = "achv_driving_15";
    const string keyEarn2 = "achv_driving_16";
    const string keyEarn3 = "achv_driving_17";

    const string keyJump1 = "achv_driving_13";
    const string keyJump2 = "achv_driving_14";

    /// <summary>
    /// Each of these flags is true while its achievement is still open. Start sets the speed,
    /// drive, distance and jump flags, and they stop repeated UpdateCount calls once one call
    /// succeeds.
    /// </summary>
    bool trackSpeed1 = false;
    bool trackSpeed2 = false;
    bool trackSpeed3 = false;

    bool trackDistance1 = false;
    bool trackDistance2 = false;
    bool trackDistance3 = false;
    bool trackDistance4 = false;
    bool trackDistance5 = false;
    bool trackDistance6 = false;

    bool trackDrive1 = false;
    bool trackDrive2 = false;
    bool trackDrive3 = false;

    bool trackItemCash1 = false;
    bool trackItemCash2 = false;
    bool trackItemCash3 = false;
    bool trackItemCash4 = false;

    bool trackJump1 = false;
    bool trackJump2 = false;


    /// <summary>
    /// Gets the current distance. In meters.
    /// </summary>
    public float distance { get; private set; }

    /// <summary>
    /// Gets the total (including initial) distance. In meters.
    /// </summary>
    public float totalDistance { get; private set; }

    /// <summary>
    /// Gets the speed. In km/h
    /// </summary>
    public float speed { get; private set; }

    /// <summary>
    /// Seconds since the last LazyUpdate, reset to 0 after each call.
    /// </summary>
    float lazyLast = 0;
    public float lazyTimeout = 1;

    /// <summary>
    /// Total distance stored before this run. It is added to the run distance for the lifetime
    /// distance achievements.
    /// </summary>
    float initDistance = 0;
    /// <summary>
    /// Run distance at the last damage event. The drive achievements measure from here.
    /// </summary>
    float lastCrashDistance = 0;

    /// <summary>
    /// Effects added since the last damage. Only these can award an effect achievement when they
    /// end.
    /// </summary>
    List<PlayerEffect> watchingEffects = new List<PlayerEffect>();

    public ViewModelGame ViewModel;
    int nearMisses = 0;
    int itemBonuses = 0;
    int itemCash = 0;
    /// <summary>
    /// Holds the highest raw PlayerCar speed, not the km/h figure kept in speed.
    /// </summary>
    float maxSpeed = 0;
    bool died = false;

    /// <summary>
    /// Root model reached through the view model. Every achievement and statistic update goes
    /// through it.
    /// </summary>
    RootGame root;
    int collectedCashItems = 0;
    /// <summary>
    /// True while a cash flush coroutine is waiting, so only one runs at a time.
    /// </summary>
    bool IsFlushingCash = false;

    void Start() {
        Player.damage.onDamage += OnDamage;
        Player.nearMiss.onNearMiss += OnNearMiss;
        Player.jump.onJump += OnJump;
        CompetitionBase.onCompetitionEnd += OnCompetitionEnd;
        Player.effects.onEffect += OnEffect;
        Player.backpack.onItem += OnItem;
        // Only a death of type Dead marks the run as crashed, which feeds the crash counter in
        // Commit.
        Player.death.onDead += type => {
            if (type == Death.Type.Dead) died = true;
        };

        if (ViewModel == null) {
            // Falls back to a scene search when no view model was assigned. The next line reads
            // RootGame from it, so one must exist.
            ViewModel = FindObjectOfType(typeof(ViewModelGame)) as ViewModelGame;
        }

        root = ViewModel.RootGame;
        root.ModelAchievement.onAchievement += OnAchievement;
        trackSpeed1 = !root.ModelAchievementGame.Get<PlayerAchievement>(keySpeed1, "Key").IsAchieved();
        trackSpeed2 = !root.ModelAchievementGame.Get<PlayerAchievement>(keySpeed2, "Key").IsAchieved();
        trackSpeed3 = !root.ModelAchievementGame.Get<PlayerAchievement>(keySpeed3, "Key").IsAchieved();

        trackDrive1 = !root.ModelAchievementGame.Get<PlayerAchievement>(keyDrive1, "Key").IsAchieved();
        trackDrive2 = !root.ModelAchievementGame.Get<PlayerAchievement>(keyDrive2, "Key").IsAchieved();
        trackDrive3 = !root.ModelAchievementGame.Get<PlayerAchievement>(keyDrive3, "Key").IsAchieved();

        trackDistance1 = !root.ModelAchievementGame.Get<PlayerAchievement>(keyDistance1, "Key").IsAchieved();
        trackDistance2 = !root.ModelAchievementGame.Get<PlayerAchievement>(keyDistance2, "Key").IsAchieved();
        trackDistance3 = !root.ModelAchievementGame.Get<PlayerAchievement>(keyDistance3, "Key").IsAchieved();
        trackDistance4 = !root.ModelAchievementGame.Get<PlayerAchievement>(keyDistance4, "Key").IsAchieved();
        trackDistance5 = !root.ModelAchievementGame.Get<PlayerAchievement>(keyDistance5, "Key").IsAchieved();
        trackDistance6 = !root.ModelAchievementGame.Get<PlayerAchievement>(keyDistance6, "Key").IsAchieved();

        trackJump1 = !root.ModelAchievementGame.Get<PlayerAchievement>(keyJump1, "Key").IsAchieved();
        trackJump2 = !root.ModelAchievementGame.Get<PlayerAchievement>(keyJump2, "Key").IsAchieved();

        initDistance = root.ModelStatistics.Get<PlayerStatistics>("Total distance", "Key").Value;

        // Commit runs when the game ends. Its own flag keeps a second call from adding the totals
        // again.
        Player.manager.onEndGame += Commit;
    }

    

    void OnDestroy() {
        CompetitionBase.onCompetitionEnd -= OnCompetitionEnd;
    }

    void LazyUpdate() {
        distance = PlayerCar.current.distance;
        totalDistance = distance + initDistance;

        // Example: damage at 3200 m and a current distance of 8300 m give 5100, enough for the
        // 5000 m drive achievement only.
        float distanceSinceCrash = distance - lastCrashDistance;

        if (trackDrive1  && distanceSinceCrash >= 5000) {
            if (root.ModelAchievementGame.UpdateCount(keyDrive1, 1)) trackDrive1 = false;
        }

        if (trackDrive2 && distanceSinceCrash >= 10000) {
            if (root.ModelAchievementGame.UpdateCount(keyDrive2, 1)) trackDrive2 = false;
        }

        if (trackDrive3 && distanceSinceCrash >= 15000) {
            if (root.ModelAchievementGame.UpdateCount(keyDrive3, 1)) trackDrive3 = false;
        }


        // Lifetime thresholds use totalDistance, so earlier runs count. For example, 9000 stored
        // plus 1200 driven reaches 10000.
        if (trackDistance1 && totalDistance >= 10000) {
            if (root.ModelAchievementGame.UpdateCount(keyDistance1, 1)) trackDistance1 = false;
        }

        if (trackDistance2 && totalDistance >= 50000) {
            if (root.ModelAchievementGame.UpdateCount(keyDistance2, 1)) trackDistance2 = false;
        }

        if (trackDistance3 && totalDistance >= 100000) {
            if (root.ModelAchievementGame.UpdateCount(keyDistance3, 1)) trackDistance3 = false;
        }

        if (trackDistance4 && totalDistance >= 250000) {
            if (root.ModelAchievementGame.UpdateCount(keyDistance4, 1)) trackDistance4 = false;
        }

        if (trackDistance5 && totalDistance >= 500000) {
            if (root.ModelAchievementGame.UpdateCount(keyDistance5, 1)) trackDistance5 = false;
        }

        if (trackDistance6 && totalDistance >= 1000000) {
            if (root.ModelAchievementGame.UpdateCount(keyDistance6, 1)) trackDistance6 = false;
        }
    }

    void Update() {
        // Converts m/s to km/h. About 55.6 m/s reaches 200 km/h, the first speed threshold.
        speed = 3.6f * PlayerCar.current.speed;

        if (maxSpeed < PlayerCar.current.speed)
            maxSpeed = PlayerCar.current.speed;

        if (trackSpeed1 && speed >= 200) {
            if (root.ModelAchievementGame.UpdateCount(keySpeed1, 1)) trackSpeed1 = false;
        }
        if (trackSpeed2 && speed >= 300) {
            if (root.ModelAchievementGame.UpdateCount(keySpeed2, 1)) trackSpeed2 = false;
        }
        if (trackSpeed3 && speed >= 350) {
            if (root.ModelAchievementGame.UpdateCount(keySpeed3, 1)) trackSpeed3 = false;
        }

        lazyLast += Time.deltaTime;
        // Distance checks run here at most once per frame, roughly every lazyTimeout seconds.
        if (lazyLast >= lazyTimeout) {
            LazyUpdate();
            lazyLast = 0;
        }
    }

    bool committed = false;
    public void Commit() {
        // Guarded so that a repeat call, such as a second end-game event, cannot count the run
        // twice.
        if (committed == true) return;
        committed = true;
        // Distance is truncated to whole meters, so 1234.9 becomes 1234.
        root.ModelStatistics.IncreaseValue("Total distance", (int)distance);
        root.ModelStatistics.SetNewResult("Maximum distance", (int)distance);

        if (died) root.ModelStatistics.IncreaseValue("Number of crashes", 1);

        root.ModelStatistics.SetNewResult("Maximum speed", (int)maxSpeed);
        root.ModelStatistics.IncreaseValue("Number of collected bonuses", itemBonuses);
        root.ModelStatistics.IncreaseValue("Number of collected money", itemCash);
        root.ModelStatistics.IncreaseValue("Number of near misses", nearMisses);
        // Best freeride run records cash points, and only in FreeRide mode.
        if (Player.mode.currentMode == GameMode.CurrentMode.FreeRide) root.ModelStatistics.SetNewResult("Best freeride run", Player.cash.points);
    }

    void OnDamage(float amount, bool dead) {
        // Restarts the no-crash distance and drops watched effects, so effects active at the hit
        // award nothing when they end.
        lastCrashDistance = PlayerCar.current.distance;

        watchingEffects.Clear();
    }

    void OnNearMiss(GameObject car) {
        nearMisses += 1;
    }

    float jumpDistance = 0;
    /// <summary>
    /// True marks takeoff and stores realDistance. False marks landing, and the jump is measured
    /// from the stored value.
    /// </summary>
    void OnJump(bool status) {
        if (status == true) {
            jumpDistance = PlayerCar.current.realDistance;
        }
        else {
            float jumpLength = PlayerCar.current.realDistance - jumpDistance;
            // A 120 m jump passes both the 50 m and the 100 m checks in the same landing.
            if (trackJump1 && jumpLength >= 50) {
                if (root.ModelAchievementGame.UpdateCount(keyJump1, 1)) trackJump1 = false;
            }

            if (trackJump2 && jumpLength >= 100) {
                if (root.ModelAchievementGame.UpdateCount(keyJump2, 1)) trackJump2 = false;
            }
        }
    }

    void OnCompetitionEnd(CompetitionBase competition, bool success, int rewardIndex) {
        // Any successful end advances the three general competition achievements. The victory
        // statistics and type achievements also need rewardIndex 0.
        if (success) {
            root.ModelAchievementGame.UpdateCount("achv_onway_1", 1);
            root.ModelAchievementGame.UpdateCount("achv_onway_2", 1);
            root.ModelAchievementGame.UpdateCount("achv_onway_3", 1);

            if (rewardIndex == 0) {
                root.ModelStatistics.IncreaseValue("Number of victories in all competitions", 1);
                // The competition record is looked up by the competition's index. An InfoType not
                // listed below adds only the general victory count.
                Competition comp = root.ModelCompetition.QueryRecordByPrimaryKey<Competition>(competition.index);
                switch (comp.InfoType) {
                    case Competition.InfoTypes.Distance:
                        root.ModelAchievementGame.UpdateCount("achv_onway_4", 1);
                        root.ModelStatistics.IncreaseValue("Number of victories in time race", 1);
                        break;
                    case Competition.InfoTypes.NoCrash:
                        root.ModelAchievementGame.UpdateCount("achv_onway_5", 1);
                        root.ModelStatistics.IncreaseValue("Number of victories in accuracy", 1);
                        break;
                    case Competition.InfoTypes.Bonus:
                        root.ModelAchievementGame.UpdateCount("achv_onway_6", 1);
                        root.ModelStatistics.IncreaseValue("Number of victories in collector", 1);
                        break;
                    case Competition.InfoTypes.NearMiss:
                        root.ModelAchievementGame.UpdateCount("achv_onway_7", 1);
                        root.ModelStatistics.IncreaseValue("Number of victories in reckless driver", 1);
                        break;
                    case Competition.InfoTypes.FuelDistance:
                        root.ModelAchievementGame.UpdateCount("achv_onway_8", 1);
                        root.ModelStatistics.IncreaseValue("Number of victories in on the last breath", 1);
                        break;
                    case Competition.InfoTypes.NoBonus:
                        root.ModelAchievementGame.UpdateCount("achv_onway_9", 1);
                        root.ModelStatistics.IncreaseValue("Number of victories in virtuoso", 1);
                        break;
                    case Competition.InfoTypes.Night:
                        root.ModelAchievementGame.UpdateCount("achv_onway_10", 1);
                        root.ModelStatistics.IncreaseValue("Number of victories in owl", 1);
                        break;
                    case Competition.InfoTypes.Money:
                        root.ModelAchievementGame.UpdateCount("achv_onway_11", 1);
                        root.ModelStatistics.IncreaseValue("Number of victories in fat cat", 1);
                        break;
                }
            }
        }
    }

    void OnItem(ItemBase item) {
        switch (item.type) {
            case ItemType.Cash:
                itemCash += 1;
                collectedCashItems += 1;
                // Cash pickups are batched. The first pickup starts a three-second flush, and
                // later ones only add to the count until it runs.
                if (!IsFlushingCash) {
                    StartCoroutine(FlushCollectedCashItems());
                }
                
                break;
            case ItemType.Turbo:
                itemBonuses += 1;
                root.ModelAchievementGame.UpdateCount("achv_bonuses_1", 1);
                break;
            case ItemType.Invincibility:
                itemBonuses += 1;
                root.ModelAchievementGame.UpdateCount("achv_bonuses_3", 1);
                break;
            case ItemType.Repair:
                itemBonuses += 1;
                root.ModelAchievementGame.UpdateCount("achv_bonuses_4", 1);
                break;
            case ItemType.Magnate:
                itemBonuses += 1;
                root.ModelAchievementGame.UpdateCount("achv_bonuses_9", 1);
                break;
            default:
                // Any other item type still counts as a bonus but advances no achievement.
                itemBonuses += 1;
                break;
        }
    }

    IEnumerator FlushCollectedCashItems() {
        IsFlushingCash = true;
        yield return new WaitForSeconds(3);
        // Five coins picked up within the window go out as one UpdateCount of 5 to each cash
        // achievement. The count and the flag reset in the same frame, so a later pickup starts a
        // fresh flush.
        if (collectedCashItems != 0) {
            root.ModelAchievementGame.UpdateCount("achv_bonuses_7", collectedCashItems);
            root.ModelAchievementGame.UpdateCount("achv_bonuses_8", collectedCashItems);
            collectedCashItems = 0;
        }
        IsFlushingCash = false;
    }

    void OnEffect(PlayerEffect e, PlayerEffectController.Status status) {
        if (status == PlayerEffectController.Status.Added) {
            watchingEffects.Add(e);
        }
        else if (status == PlayerEffectController.Status.RemovingSoon && watchingEffects.Contains(e)) {
            if (e.type == PlayerEffectType.Turbo) root.ModelAchievementGame.UpdateCount("achv_bonuses_2", 1);
            if (e.type == PlayerEffectType.Oil) root.ModelAchievementGame.UpdateCount("achv_bonuses_5", 1);
            if (e.type == PlayerEffectType.Flash) root.ModelAchievementGame.UpdateCount("achv_bonuses_6", 1);
            watchingEffects.Remove(e);
        }
    }

    /// <summary>
    /// Keys of achievements reported by the achievement model during this component's life, in
    /// arrival order.
    /// </summary>
    public List<string> doneAchievements = new List<string>();

    void OnAchievement(PlayerAchievement a) {
        doneAchievements.Add(a.Key);
    }
}
