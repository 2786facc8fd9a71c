/*
 * Keeps a static, priority-ordered list of registered tutorial pages and a filtered list of those
 * whose conditions currently hold, tracking a cursor into the filtered list. Registering a page
 * sorts it in and subscribes to its conditions, so any condition change rebuilds the filtered
 * list. Each rebuild moves the cursor to the first page not yet shown and raises OnWantShowPage if
 * one exists. Navigation methods move the cursor without bounds checks, so callers consult
 * CanGoNext and CanGoPrev first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyveVik.App.Model.Tutorial.Interfaces;

namespace CyveVik.App.Model.Tutorial
{
    public static class TutorialModel
    {
        /// <summary>
        /// Starts with an empty handler so raising it needs no null check.
        /// </summary>
        public static event Action OnWantShowPage = () => { };

        /// <summary>
        /// Sorts ascending, so a lower Priority comes earlier.
        /// </summary>
        private static readonly Comparison<ITutorialPage> Comparison = (x, y) => x.Priority.CompareTo(y.Priority);
        private static readonly Predicate<ITutorialPage> IsNotYetShown = x => x.WasShown == false;

        private static readonly List<ITutorialPage> Pages = new List<ITutorialPage>();
        private static readonly List<ITutorialPage> AvailablePages = new List<ITutorialPage>();

        /// <summary>
        /// Deferred query over Pages, re-run on each enumeration, so every rebuild sees current
        /// pages and condition states.
        /// </summary>
        private static readonly IEnumerable<ITutorialPage> AvailablePagesLinq = Pages.Where(p => p.Conditions.AreRespected);

        /// <summary>
        /// Is -1 when no available page is unshown; HasCurrentPage is then false.
        /// </summary>
        public static int CurrentIndex { get; private set; }
        public static int MaxIndex => AvailablePages.Count - 1;

        public static bool HasCurrentPage => CurrentIndex >= 0 && CurrentIndex < AvailablePages.Count;
        public static ITutorialPage CurrentPage => HasCurrentPage ? AvailablePages[CurrentIndex] : null;

        public static bool CanGoNext => CurrentIndex < MaxIndex && CurrentIndex >= 0;
        public static bool CanGoPrev => CurrentIndex > 0;

        public static void RegisterPage(ITutorialPage page)
        {
            Pages.Add(page);
            Pages.Sort(Comparison);

            page.Conditions.OnStateChanged += UpdateAvailablePages;

            UpdateAvailablePages();
        }

        public static void UnregisterPage(ITutorialPage page)
        {
            Pages.Remove(page);

            page.Conditions.OnStateChanged -= UpdateAvailablePages;
        }

        public static void GoNextPage() => CurrentIndex++;

        public static void GoPrevPage() => CurrentIndex--;

        public static void ResetPage() => CurrentIndex = 0;

        private static void UpdateAvailablePages()
        {
            AvailablePages.Clear();
            AvailablePages.AddRange(AvailablePagesLinq);

            // Example: available pages [shown, unshown, unshown] give index 1 and the event fires;
            // all shown give -1 and no event.
            CurrentIndex = AvailablePages.FindIndex(IsNotYetShown);

            if (CurrentIndex >= 0)
            {
                OnWantShowPage();
            }
        }
    }
}
