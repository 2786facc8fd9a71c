/*
 * Caches the animator hashes of the PlayerState and ActionState parameters.
 */
using UnityEngine;

namespace CyveVik.App.Constants
{
    public static class AnimationParameters
    {
        public static readonly int PlayerStateId = Animator.StringToHash("PlayerState");
        public static readonly int ActionStateId = Animator.StringToHash("ActionState");
    }
}
