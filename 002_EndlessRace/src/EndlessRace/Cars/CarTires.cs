/*
 * Defines the CarTires row, which links a car to a tire type by indexed ids and keeps non-null
 * Wear and MaxWearUpgrade values under an auto-numbered Id.
 */
using UnityEngine;
using SimpleSQL;
using EndlessRace.Cars;
namespace EndlessRace.Cars
{
    public class CarTires
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }
        [NotNull]
        [Indexed]
        public int CarId { get; set; }
        [NotNull]
        [Indexed]
        public int TiresTypeId { get; set; }
        [NotNull]
        public int Wear { get; set; }
        [NotNull]
        public int MaxWearUpgrade { get; set; }
    }
}
