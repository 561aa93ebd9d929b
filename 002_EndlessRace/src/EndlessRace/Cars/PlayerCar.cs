/*
 * SimpleSQL table row for a player car, with an auto-incremented indexed key and non-null columns
 * including price and the bought and break-in flags.
 */
using SimpleSQL;

namespace EndlessRace.Cars {
	public class PlayerCar {
		[PrimaryKey, AutoIncrement, Indexed]
		public int Id { get; set; }

		[NotNull]
		public string Name { get; set; }

		[NotNull]
		public string Type { get; set; }

		[NotNull]
		public int Price { get; set; }

		[NotNull]
		public float PointCoefficient { get; set; }

		[NotNull]
		public bool IsBought { get; set; }

		[NotNull]
		public bool IsBreakIn { get; set; }
	}
}
