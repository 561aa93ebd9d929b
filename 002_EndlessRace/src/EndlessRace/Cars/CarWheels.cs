/*
 * Table row for one wheel set offered for a car. A car may have several rows, told apart by the
 * auto-increment Id, while IsBought and IsInstalled mark ownership and the active set, which
 * CarWheelsModel queries with the value 1.
 */
using SimpleSQL;

namespace EndlessRace.Cars {
	public class CarWheels	{
		public CarWheels() {
		}
		
		[AutoIncrement, Indexed, PrimaryKey]
		public int Id { 
	        get;
	        set;
	    }
		
		[NotNull, Indexed]
		public int CarId { 
	        get;
	        set;
	    }
		
		/// <summary>
		/// Prefab name for each wheel slot, used as the last segment of the path when the wheels
		/// are loaded.
		/// </summary>
		[NotNull]
		public string WheelBR { 
	        get;
	        set;
	    }
		
		[NotNull]
		public string WheelBL { 
	        get;
	        set;
	    }
		
		[NotNull]
		public string WheelFR { 
	        get;
	        set;
	    }
		
		[NotNull]
		public string WheelFL { 
	        get;
	        set;
	    }
		
		[NotNull]
		public int Price { 
	        get;
	        set;
	    }
		
		[NotNull]
		public bool IsBought { 
	        get;
	        set;
	    }
		
		[NotNull]
		public bool IsInstalled { 
	        get;
	        set;
	    }
		
		[NotNull]
		public string Sprite { 
	        get;
	        set;
	    }
	}
}
