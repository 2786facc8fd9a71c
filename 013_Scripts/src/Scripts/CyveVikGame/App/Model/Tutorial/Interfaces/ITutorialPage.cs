/*
 * A tutorial page with display conditions, a priority and a shown flag. It can be shown and
 * hidden.
 */
using PrinoNo.CoreLib.Components.Conditions;

namespace CyveVik.App.Model.Tutorial.Interfaces
{
    public interface ITutorialPage
    {
        ConditionsContainer Conditions { get; }
        int Priority { get; }
        bool WasShown { get; }

        void Show();
        void Hide();
    }
}
