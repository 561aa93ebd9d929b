/*
 * Table rows of upgrade prices per car and stage, together with StagePriceSum, which has the same
 * price columns without Id or CarId and is filled by StagePriceModel's summed query.
 */
using SimpleSQL;

namespace EndlessRace.Cars
{
    /// <summary>
	/// Use-case: store stage upgrade prices for each car.
	/// </summary>
    public class StagePrice
	{
		public StagePrice()
		{
		}
		
		[PrimaryKey, AutoIncrement]
		public int Id { 
	        get;
	        set;
	    }
		
		[NotNull, Indexed]
		public int CarId { 
	        get;
	        set;
	    }
		
		[NotNull, Indexed]
		public int StageId { 
	        get;
	        set;
	    }
		
		public int Engine { 
	        get;
	        set;
	    }
		
		public int Suspension { 
	        get;
	        set;
	    }
		
		public int Transmission { 
	        get;
	        set;
	    }
		
		public int Body { 
	        get;
	        set;
	    }
	}
	
	/// <summary>
	/// The summed query never selects StageId, so it stays at its default of 0 on those results.
	/// </summary>
	public class StagePriceSum{
		public StagePriceSum()
		{
		}

		public int StageId { 
	        get;
	        set;
	    }
		
		public int Engine { 
	        get;
	        set;
	    }
		
		public int Suspension { 
	        get;
	        set;
	    }
		
		public int Transmission { 
	        get;
	        set;
	    }
		
		public int Body { 
	        get;
	        set;
	    }
	}
}
