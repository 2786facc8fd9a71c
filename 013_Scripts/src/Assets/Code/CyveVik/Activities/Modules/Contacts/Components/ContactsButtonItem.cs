/*
 * Player button that sends the local user's contacts to the user returned by GetUserId when
 * clicked.
 */
using CyveVik.Activities.Modules.Contacts;
using CyveVik.Core.Components.Items;

namespace CyveVik.Activities.Modules.Contacts.Components
{
    public class ContactsButtonItem : BasePlayerButtonItem
    {
        protected override void HandleClick()
        {
            ContactsModule.SendContactsTo(GetUserId());
        }
    }
}
