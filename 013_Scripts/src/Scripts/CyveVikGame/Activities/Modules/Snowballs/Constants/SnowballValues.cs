/*
 * Fixed tuning values for snowballs. They include timings, with MinTimeToThrow and MaxTimeToThrow
 * bounding one range, and forward, up and gravity factors for the throw.
 */
namespace CyveVik.Activities.Modules.Snowballs.Constants
{
    public static class SnowballValues
    {
        public const float SnowInHandTime = 1f;
        public const float MinTimeToThrow = 1.3f;
        public const float MaxTimeToThrow = 1.5f;
        public const float RechargedTime = 2.5f;
        public const float HitDuration = 2f;

        public const float ForwardFactor = 8f;
        public const float UpFactor = 4.3f;
        public const float Gravity = 9f;
    }
}
