/*
 * Checks CallAfter timing on a MonoBehaviour, with Engine.Frame advancing the engine one frame per
 * call.
 */
using PrinoNo.CoreLib.Utils.UnityBased;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace CyveVik.Tests
{
    // A plain script to hold coroutines and to serve as a pooled component.
    public class Holder : MonoBehaviour
    {
    }

    public class CoroutinesTests
    {
        public CoroutinesTests() => Engine.Reset();

        [Fact]
        public void CallAfter_FiresOnceWhenItsDelayHasPassed()
        {
            var holder = new GameObject("Holder").AddComponent<Holder>();
            var calls = 0;

            holder.CallAfter(0.5f, () => calls++);

            // Fourteen frames must fall short of the 0.5 s delay and the fifteenth must reach it.
            // Run(1f) afterwards shows the callback does not fire again.
            for (var frame = 1; frame < 15; frame++)
            {
                Engine.Frame();
            }
            Assert.Equal(0, calls);

            Engine.Frame();
            Assert.Equal(1, calls);

            Engine.Run(1f);
            Assert.Equal(1, calls);
        }
    }
}
