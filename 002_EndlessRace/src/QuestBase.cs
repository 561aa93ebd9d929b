/*
 * Base for quest components. Initialize makes the quest Active or, when it has no objective, fails
 * it at once. Suspend ends it only once: it fixes the final state, notifies onSuspend, disables
 * the component and calls CleanUp so subclasses can unsubscribe.
 */
using UnityEngine;

public class QuestBase : MonoBehaviour
{
	public delegate void OnStateUpdate(QuestBase q);
	public event OnStateUpdate onStateUpdate;
	

	public delegate void OnSuspend(QuestBase quest);
	public OnSuspend onSuspend;
	
	
	[HideInInspector]
	public QuestObjective objectiveReference;
	
	public enum States
	{
		Inactive = 0,
		Accomplished = 1,
		Failed = 2,
		Active = 3,
		Suceeded = 4,
		Undefined = 5,
	}
	
	public bool isAccomplished { get; private set; }
	
	private States stateValue = States.Inactive;
	public States State {
		get { return stateValue; }
		protected set {
			// Accomplished and Failed are final: later writes are dropped and raise no
			// onStateUpdate, while any other write notifies even when the value is unchanged.
			if ((stateValue == States.Accomplished) || (stateValue == States.Failed)) return;
			stateValue = value;
			if (onStateUpdate != null) onStateUpdate(this);
		}
	}
	
	public int index = 0;
	public int reward = 0;

	public virtual bool Initialize() {
		State = States.Active;
		if (objectiveReference != null) {
			return true;
		}
		else {
			Suspend(false);
			return false;
		}
	}

	protected virtual void CleanUp() {
		// Clean-up custom stuff
	}
	
	public void SetAccomplished() { isAccomplished = true; }
	
	public void Suspend(bool accompllshed = false) {
		if (!enabled) return;
		if (accompllshed) SetAccomplished();
		State = isAccomplished ? States.Accomplished : States.Failed;
		if (onSuspend != null) onSuspend(this);
		enabled = false;
		CleanUp();
	}
}
