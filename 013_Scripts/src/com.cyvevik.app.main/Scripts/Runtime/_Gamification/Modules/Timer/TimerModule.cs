/*
 * Timer gamification module that only adds its inspector-listed items to the model.
 */
using UnityEngine;

namespace CyveVik.Gamification.Modules.Timer
{
    public class TimerModule : BaseGamificationModule<TimerModule> { }
}
