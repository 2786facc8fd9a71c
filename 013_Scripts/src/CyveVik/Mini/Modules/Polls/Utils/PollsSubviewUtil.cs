/*
 * Rebuilds the pooled answer items for one question, returning the previous items to the pool
 * first.
 */
using System;
using System.Collections.Generic;
using CyveVik.Gamification.Modules.Polls.Components.Items.Misc;
using PrinoNo.CoreLib.Patterns.Pool;

namespace CyveVik.Gamification.Modules.Polls.Utils
{
    public static class PollsSubviewUtil
    {
        public static void RecreateItems(List<TextAnswerItem> items, Pool<TextAnswerItem> pool, IReadOnlyList<string> answers, bool isToggle, bool canToggle, Action<int> buttonHandler, Action toggleHandler)
        {
            PoolUtil.DeactivateAndClear(items, pool);

            for (var i = 0; i < answers.Count; i++)
            {
                var item = pool.CreateOrActivate();
                var answer = answers[i];
                // Moving each item to the end keeps the on-screen order equal to answer index i,
                // which the handlers later report back.
                item.transform.SetAsLastSibling();
                item.Set(answer, i, isToggle, canToggle, buttonHandler, toggleHandler);
                items.Add(item);
            }
        }
    }
}
