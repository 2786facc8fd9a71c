/*
 * Button that asks PresentationsModule to start control of the first loaded presentation the
 * current player is allowed to control.
 */
using CyveVik.Activities.Modules.Presentations;
using CyveVik.Core.Components.Items;

namespace CyveVik.Activities.Modules.Presentations.Components.Items
{
    public class PresentationButtonItem : BaseButtonItem
    {
        protected override void HandleClick()
        {
            PresentationsModule.StartPresentationControl();
        }
    }
}
