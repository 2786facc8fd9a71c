/*
 * Delays UI actions by some frames through CallAfterFrames on a given MonoBehaviour: either
 * selecting a control or scrolling a ScrollRect.
 */
using UnityEngine;
using UnityEngine.UI;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace PrinoNo.UILib.Utils
{
    public static class UiUtil
    {
        public static void SelectAfterFrames(Selectable selectable, MonoBehaviour coroutineHolder, int numFrames)
        {
            coroutineHolder.CallAfterFrames(selectable.Select, numFrames);
        }

        public static void SelectAfterFramesIfNotMobile(Selectable selectable, MonoBehaviour coroutineHolder,
            int numFrames)
        {
            // Mobile builds skip the selection.
            if (!ApplicationUtil.IsMobileCompilationPlatform)
            {
                SelectAfterFrames(selectable, coroutineHolder, numFrames);
            }
        }

        public static void ScrollAfterFrames(ScrollRect scrollRect, MonoBehaviour coroutineHolder)
        {
            // A vertical normalized position of 0 is the bottom of the content; the delay is
            // CallAfterFrames's default frame count.
            coroutineHolder.CallAfterFrames(() => scrollRect.verticalNormalizedPosition = 0f);
        }
    }
}
