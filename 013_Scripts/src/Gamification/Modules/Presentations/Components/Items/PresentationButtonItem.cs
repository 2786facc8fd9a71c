/*
 * Button that calls PresentationsModule.StartPresentationControl when clicked.
 */
using CyveVik.Core.Components.Items;

namespace CyveVik.Gamification.Modules.Presentations.Components.Items
{
    public class PresentationButtonItem : BaseButtonItem
    {
        protected override void HandleClick()
        {
            PresentationsModule.StartPresentationControl();
        }
    }
}
