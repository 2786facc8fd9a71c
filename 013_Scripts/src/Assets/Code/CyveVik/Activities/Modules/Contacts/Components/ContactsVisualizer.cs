/*
 * Fills a contacts card in the UI. The name and info texts come from BadgeUtil for the given user,
 * while the email and phone texts are written directly.
 */
using TMPro;
using UnityEngine;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.Core.Modules.Loadings.Components;

namespace CyveVik.Activities.Modules.Contacts.Components
{
    public class ContactsVisualizer : MonoBehaviour
    {
        /// <summary>
        /// ContactsModule calls this just before it captures the card as an image, so every text
        /// must be set here first.
        /// </summary>
        public void Set(int userId, string email, string phone)
        {
            BadgeUtil.Set(userId, _textName, _textInfo, false, _loadingHelpers);
            _textEmail.text = email;
            _textPhone.text = phone;
        }

        [SerializeField] private LoadingHelper[] _loadingHelpers;
        [SerializeField] private TextMeshProUGUI _textName;
        [SerializeField] private TextMeshProUGUI _textInfo;
        [SerializeField] private TextMeshProUGUI _textEmail;
        [SerializeField] private TextMeshProUGUI _textPhone;
    }
}
