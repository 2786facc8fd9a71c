/*
 * Video helmet gamification module that only adds its inspector-listed items.
 */
using UnityEngine;

namespace CyveVik.Gamification.Modules.VideoHelmet
{
    public class VideoHelmetModule : BaseGamificationModule<VideoHelmetModule>
    {
    }
}
