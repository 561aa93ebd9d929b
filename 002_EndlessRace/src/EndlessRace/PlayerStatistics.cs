/*
 * Row type for a SimpleSQL statistics table: each row pairs an indexed, non-null text Key with an
 * integer Value, plus an Id primary key and a Types tag.
 */
using System;
using SimpleSQL;

namespace EndlessRace
{
		public class PlayerStatistics
		{
				public enum Types
				{
						Scalar,
						Distance,
						Speed,
				};

				[PrimaryKey]
				public int Id { get; set; }

				[Indexed]
				[NotNull]
				public string Key { get; set; }

				[NotNull]
				public int Value { get; set; }

				public Types Type { get; set; }

				public override string ToString ()
				{
						return string.Format ("Id: {0} Key: {1} Value: {2}", Id, Key, Value);
				}
		}
}
