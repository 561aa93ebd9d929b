/*
 * Tracks a quest that can require a minimum speed, an active effect, headlights off or reverse
 * driving, and usually a distance. Each frame it reports remaining distance and target speed. It
 * then adds the car's distance gain to the quest distance only when every set condition holds,
 * otherwise setting State to an invalid value and stopping. When a distance is set the quest
 * completes once enough is gathered; without one it completes on the first frame all conditions
 * hold. With noCrashes on, any damage resets the gathered distance.
 */
using UnityEngine;

public class QuestSpeedDistance : QuestBase
{
    public ObjectiveSpeedDistance objective;

    private float distanceMark;

    #region Events
    public delegate void OnRemainQuestDistance( int index, float distance);
    public event OnRemainQuestDistance onRemainQuestDistance;
    public delegate void OnTargetQuestSpeed(int index, float currentSpeed, float TargetSpeed);
    public event OnTargetQuestSpeed onTargetQuestSpeed;
    #endregion
    
    public override bool Initialize()
    {
        if( !base.Initialize())
            return false;
        
        objective = (ObjectiveSpeedDistance)objectiveReference;
        return true;
    }

    void Start()
    {
        // Reset quest if user has changed car
        if( objective.car != null)
        {
            if( PlayerCar.metaInfo.CarId != objective.car)
            {
                // Ends the quest unfinished before any damage subscription.
                Suspend(false);
                return;
            }
        }
        
        // No crashes
        if( objective.noCrashes != null)
        {
            if(objective.noCrashes == true)
        {
            Player.damage.onDamage += OnDamage;
        }
    }
    }

    protected override void CleanUp()
    {
        Player.damage.onDamage -= OnDamage;
    }
    
    void Update()
    {
        // Failing a condition sets Inactive for quests without a distance and Undefined for
        // distance quests.
        States invalidState = (objective.distance == null) ? States.Inactive : States.Undefined;
        
        if( onRemainQuestDistance != null)
        {
            onRemainQuestDistance(index, RemainDistance());  
        }
        if( onTargetQuestSpeed != null)
        {
            // The target is divided by 3.6 to match the car's speed, so 90 becomes 25.
            onTargetQuestSpeed(index, PlayerCar.current.speed, (int) objective.speed / 3.6f);
        }
        
        float prevDistance = distanceMark;
        // The mark advances every frame, even when a condition below fails, so distance covered
        // while conditions fail is never added later.
        distanceMark = Mathf.Max( distanceMark, PlayerCar.current.distance);

        // Min speed
        if( objective.speed != null)
        {
            if( objective.speed != null)
            {
                if(3.6f * PlayerCar.current.speed < (int)objective.speed)
                {
                    State = invalidState;
                    return;
                }
            }
        }

        // Effect
        if( objective.effect != null)
        {
            if( !Player.effects.IsUnderEffect((PlayerEffectType)objective.effect))
            {
                State = invalidState;
                return;
            }
        }

        // Headlights
        if( objective.noLighters != null)
        {
            if(objective.noLighters == true)
            {
                if( Player.carLights.CheckHeadlights())
                {
                    State = invalidState;
                    return;
                }
            }
        }

        // Revers
        if( objective.reverse != null)
        {
            if( objective.reverse == true)
            {
                if( Player.lane.reverse == false)
                {
                    State = invalidState;
                    return;
                }
            }
        }
        
        // Adds only this frame's increase in car distance; a mark moving from 1200 to 1212 adds
        // 12.
        distance += distanceMark - prevDistance;
        State = States.Active;

        // Distance quest
        if( IsDistance())
        {
            float driven = CurrentDistance();

            if( driven >= (int)objective.distance)
            {
                Suspend(true);
            }
        }
        // Gas station quest
        else
        {
            Suspend(true);
        }

    }
    
    void OnDamage(float amount, bool dead)
    {
        // Gathered distance restarts from zero while distanceMark keeps its value, so past driving
        // is not counted again.
        distance = 0;
    }

    float distance;
    public float CurrentDistance()
    {
        return this.distance;
    }

    public float RemainDistance()
    {
        if( objective.distance == null)
            return 0;

        // Goes negative once the driven distance exceeds the target.
        return (int)objective.distance - CurrentDistance();
    }

    public bool IsDistance()
    {
        return (objective.distance != null);
    }

    public bool IsSpeed()
    {
        return (objective.speed != null);
    }
}
