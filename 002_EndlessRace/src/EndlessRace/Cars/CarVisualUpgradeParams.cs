/*
 * Table row holding one car's decorative choices, keyed by CarId; the string columns have no
 * NotNull attribute, so they may be null.
 */
using SimpleSQL;
using UnityEngine;
using EndlessRace.Cars;

namespace EndlessRace.Cars {
	public class CarVisualUpgradeParams	{
		public CarVisualUpgradeParams() {
		}
		
		[PrimaryKey, Indexed]
		public int CarId { 
	        get;
	        set;
	    }
		
		public string Lighting { 
	        get;
	        set;
	    }
		
		public string Paint { 
	        get;
	        set;
	    }
		
		public string Tint { 
	        get;
	        set;
	    }
		
		public bool IsPaintedOnce { 
	        get;
	        set;
	    }
		
		public string Vinil { 
	        get;
	        set;
	    }
	}
}
