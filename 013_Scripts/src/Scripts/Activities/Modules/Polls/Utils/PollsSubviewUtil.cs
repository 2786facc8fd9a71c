/*
 * Rebuilds a poll's answer items from a pool, one item per answer string, each carrying its answer
 * index.
 */
using System.Collections.Generic;
using CyveVik.Activities.Modules.Polls.Components.Items.Common;
using PrinoNo.CoreLib.Patterns.Pool;

namespace CyveVik.Activities.Modules.Polls.Utils
{
    public static class PollsSubviewUtil
    {
        public static void RecreateItems(
            List<TextAnswerItem> items,
            Pool<TextAnswerItem> pool,
            IReadOnlyList<string> answers,
            bool isToggle,
            bool canToggle,
            System.Action<int> buttonHandler,
            System.Action toggleHandler)
        {
            // All previous items go back to the pool and the list is emptied, so an empty answers
            // list leaves no items.
            PoolUtil.DeactivateAndClear(items, pool);
            for (int i = 0; i < answers.Count; i++)
            {
                TextAnswerItem item = pool.CreateOrActivate();
                string answer = answers[i];
                
                // Moving each item to the end keeps the display order equal to the answer order,
                // whatever its position in the pool.
                item.transform.SetAsLastSibling();
                item.Set(answer, i, isToggle, canToggle, buttonHandler, toggleHandler);
                items.Add(item);
            }
        }
    }
}
