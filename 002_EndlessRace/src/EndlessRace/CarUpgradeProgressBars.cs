/*
 * Table row of upgrade progress data for one car, keyed by CarId. Engine, Suspension and
 * Transmission serve as per-stage factors in CarUpgradeProgressBarsModel's join, and Speed,
 * Acceleration and Steering are the base stats those factors are added to.
 */
using SimpleSQL;

namespace EndlessRace
{
    public class CarUpgradeProgressBars
	{
		public CarUpgradeProgressBars()
		{
		}

		[PrimaryKey, Indexed]
		public int CarId
		{ 
	        get;
	        set;
	    }
		
		[NotNull]
		public float Engine
		{ 
	        get;
	        set;
	    }
		
		[NotNull]
		public float Exhaust
		{ 
	        get;
	        set;
	    }
		
		[NotNull]
		public float Suspension
		{ 
	        get;
	        set;
	    }
		
		[NotNull]
		public float Transmission
		{ 
	        get;
	        set;
	    }

		[NotNull]
		public float Speed
		{ 
	        get;
	        set;
	    }

		[NotNull]
		public float Acceleration
		{ 
	        get;
	        set;
	    }

		[NotNull]
		public float Steering
		{ 
	        get;
	        set;
	    }
		
		/// <summary>
		/// Lists CarId and the four component values only, leaving out Speed, Acceleration and
		/// Steering.
		/// </summary>
		public override string ToString()
		{		
			return string.Format("CarId: {0}, Engine: {1}, Exhaust: {2}, Suspension: {3}, Transmission: {4}", CarId, Engine, Exhaust, Suspension, Transmission);
	    }
	}
}
