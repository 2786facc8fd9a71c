/*
 * Player button that, on click, sends contacts to the user id from GetUserId.
 */
using CyveVik.Core.Components.Items;

namespace CyveVik.Gamification.Modules.Contacts.Components {
    public class ContactsButtonItem : BasePlayerButtonItem {
        protected override void HandleClick() {
            ContactsModule.SendContactsTo(GetUserId());
        }
    }
}
