/*
 * Fills the contacts card that ContactsModule renders to an image. BadgeUtil sets the name and
 * info texts for the user with the loading helpers, and the email and phone texts are written as
 * given.
 */
using TMPro;
using UnityEngine;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.Core.Modules.Loadings.Components;

namespace CyveVik.Gamification.Modules.Contacts.Components {
    public class ContactsVisualizer : MonoBehaviour {
        [SerializeField] private LoadingHelper[] _loadingHelpers = null;

        [SerializeField] private TextMeshProUGUI _textName = null;
        [SerializeField] private TextMeshProUGUI _textInfo = null;

        [SerializeField] private TextMeshProUGUI _textEmail = null;
        [SerializeField] private TextMeshProUGUI _textPhone = null;


        public void Set(int userId, string email, string phone) {
            BadgeUtil.Set(userId, _textName, _textInfo, false, _loadingHelpers);

            _textEmail.text = email;
            _textPhone.text = phone;
        }
    }
}
