/*
 * Counts near misses toward a quest target. A near miss counts only while the objective's speed,
 * effect and reverse conditions all hold and, if set, the missed car's type matches the target
 * mask. Start suspends the quest unfinished when a required car differs from the player's, and
 * otherwise subscribes to near-miss events. Update re-evaluates the conditions every frame and
 * sets State. OnNearMiss reports progress and suspends the quest as complete once the count
 * reaches the target.
 */
using UnityEngine;

public class QuestNearMisses : QuestBase
{
    public ObjectiveNearMisses objective;

    bool conditionsMet;
    int count;

    #region Events
    public delegate void OnQuestNearMisses(int index, int current, int target);
    public event OnQuestNearMisses onQuestNearMisses;
    #endregion
    
    void Start()
    {
        objective = (ObjectiveNearMisses)objectiveReference;
        
        // Reset quest if user has changed car
        if( objective.car != null)
        {
            if( PlayerCar.metaInfo.CarId != objective.car)
            {
                // Returns before subscribing, so no near misses are counted.
                Suspend(false);
                return;
            }
        }

        // Listen to near miss events
        Player.nearMiss.onNearMiss += OnNearMiss;

        onQuestNearMisses(index, 0, (int)objective.count);

        count = Mathf.RoundToInt(count);
    }

    bool CheckGeneralConditions()
    {
        // Speed
        if( objective.speed != null)
        {
            if( objective.speed != null)
            {
                // Car speed times 3.6 is compared with the objective's whole-number limit: 25
                // times 3.6 is 90, which fails a limit of 100.
                if( PlayerCar.current.speed * 3.6f < (int)objective.speed)
                {
                    return false;
                }
            }
        }

        // Effect
        if( objective.effect != null)
        {
            if( !Player.effects.IsUnderEffect( (PlayerEffectType)objective.effect))
            {
                return false;
            }
        }

        // Revers
        if( objective.reverse != null)
        {
            if( objective.reverse == true)
            {
                if( Player.lane.reverse == false)
                {
                    return false;
                }
            }
        }

        return true;
    }
    
    void Update()
    {
        // Check if conditions met for current moment
        conditionsMet = CheckGeneralConditions();
        // OnNearMiss reads the flag from the most recent Update.
        State = conditionsMet ? States.Active : States.Inactive;
    }
    
    void OnNearMiss(GameObject car)
    {
        // Do not count if conditions don't met
        if( conditionsMet == false)
        {
            return;
        }
        
        // Check if target car should be near missed
        if( objective.targetCar != null)
        {
            var info = car.GetComponent<TrafficMetaInfo>();
            // Bitwise test: the car counts if its type shares a set bit with the mask, so type 4
            // matches mask 6 but not mask 3.
            if( info == null || ((int)info.type & objective.targetCar)  == 0) 
            {
                return;
            }
        }
        
        // Count near miss
        count++;
        onQuestNearMisses(index, count, (int)objective.count);
        
        // Suspend quest
        if( count == objective.count)
        {
            Suspend(true);
        }
    }

    protected override void CleanUp()
    {
        if( Player.nearMiss != null)
        {
            // Unsubscribes so a finished quest stops counting.
            Player.nearMiss.onNearMiss -= OnNearMiss;
        }
    }
}
