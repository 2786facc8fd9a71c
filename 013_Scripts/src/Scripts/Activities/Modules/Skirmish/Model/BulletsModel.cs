/*
 * Static event hub that bullet components raise and the activity entity handles. Each event starts
 * with an empty lambda, so dispatching with no subscribers does not throw, and each Dispatch
 * method invokes its handlers synchronously on the caller's thread.
 */
using System;
using CyveVik.Activities.Modules.Skirmish.Model.Data;

namespace CyveVik.Activities.Modules.Skirmish.Model
{
    public static class BulletsModel
    {
        public static event Action<BulletStrikeVolatileData> OnWantStrike = data => { };
        public static event Action<BulletOtherPlayerVolatileData> OnWantSplashOtherPlayer = data => { };
        public static event Action<BulletObstacleVolatileData> OnWantSplashObstacle = data => { };

        public static void DispatchWantStrike(BulletStrikeVolatileData data)
        {
            OnWantStrike(data);
        }

        public static void DispatchWantSplashOtherPlayer(BulletOtherPlayerVolatileData data)
        {
            OnWantSplashOtherPlayer(data);
        }

        public static void DispatchWantSplashObstacle(BulletObstacleVolatileData data)
        {
            OnWantSplashObstacle(data);
        }
    }
}
