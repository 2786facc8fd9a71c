using UnityEngine;

namespace CyveVik.App.Constants
{
    /// <summary>
    /// The project's physics layers (user layers from 8 on, as Unity numbers them) and the masks the raycasts use
    /// </summary>
    public static class Layers
    {
        public const int FloorLayer = 8;
        public const int NearTriggerLayer = 9;
        public const int MiddleTriggerLayer = 10;
        public const int FarTriggerLayer = 11;
        private const int WallLayer = 12;
        private const int ActivitiesCustom0Layer = 13;

        public static readonly LayerMask OnlyWall = 1 << WallLayer;
        public static readonly LayerMask OnlyActivitiesCustom0 = 1 << ActivitiesCustom0Layer;
        public static readonly LayerMask TriggerBlockers = OnlyWall;
        public static readonly LayerMask FloorBlockers = OnlyWall;
    }
}
