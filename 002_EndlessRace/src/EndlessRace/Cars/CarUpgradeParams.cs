/*
 * Row type for the SimpleSQL CarUpgradeParams table. Each row holds one car's engine,
 * transmission, suspension and body values for one upgrade stage, grouped by the Engine_, Trans_,
 * Susp_ and Body_ prefixes. CarUpgradeParamsModel creates this table and reads it by CarId and
 * StageId.
 */
using SimpleSQL;

namespace EndlessRace.Cars
{


    public class CarUpgradeParams
    {
        /// <summary>
        /// Id is the only key, so nothing in these attributes makes a CarId and StageId pair
        /// unique.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// CarId and StageId are indexed because rows are looked up by these two columns.
        /// CarUpgradeParamsModel.DropIndex removes both indexes by their column-based names.
        /// </summary>
        [Indexed, NotNull]
        public int CarId { get; set; }

        [Indexed, NotNull]
        public int StageId { get; set; }

        public int Engine_MaxPower { get; set; }

        public int Engine_MaxTorque { get; set; }

        public int Engine_Weight { get; set; }

        public int Engine_HP { get; set; }


        public float Trans_ShiftTime { get; set; }

        public float Trans_FinalDriveRatio { get; set; }

        public int Trans_Size { get; set; }

        /// <summary>
        /// Gear ratios are spread over eight numbered float columns, Element0 to Element7, because
        /// each table column holds a single scalar.
        /// </summary>
        public float Trans_GearRatio_Element0 { get; set; }

        public float Trans_GearRatio_Element1 { get; set; }

        public float Trans_GearRatio_Element2 { get; set; }

        public float Trans_GearRatio_Element3 { get; set; }

        public float Trans_GearRatio_Element4 { get; set; }

        public float Trans_GearRatio_Element5 { get; set; }

        public float Trans_GearRatio_Element6 { get; set; }

        public float Trans_GearRatio_Element7 { get; set; }

        public int Trans_Weight { get; set; }

        public int Trans_HP { get; set; }


        public int Susp_AntirollbarFront { get; set; }

        public int Susp_AntirollbarRear { get; set; }

        public int Susp_MaximumSteeringAngleFront { get; set; }

        public int Susp_BrakeFrictionTorqueFront { get; set; }

        public int Susp_BrakeFrictionTorqueRear { get; set; }

        public int Susp_HandbrakeFrictionTorqueRear { get; set; }

        public float Susp_ForwardGripFront { get; set; }

        public float Susp_SidewayGripFront { get; set; }

        public float Susp_ForwardGripRear { get; set; }

        public float Susp_SidewayGripRear { get; set; }

        public int Susp_Weight { get; set; }


        public int Body_HP { get; set; }

        public int Body_Weight { get; set; }

    }
}
