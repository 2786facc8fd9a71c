/*
 * Shows a captured photo with cancel and save buttons. Show activates the view first and then
 * hands the texture to the fitter. Save stores the photo through the photo module, then shows a
 * confirmation popup whose callback closes this view.
 */
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Constants;
using CyveVik.App.Screens.Common;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.Core.Modules.PhotoRecording;
using PrinoNo.UILib.Components.Fitting;

namespace CyveVik.App.Screens.Game.Gameplay.Subviews.Recording
{
    public class PhotoResultSubview : BaseTopSubview
    {
        [SerializeField] private RawImageFitter _rawImageFitter;
        [SerializeField] private Button _buttonCancel;
        [SerializeField] private Button _buttonSave;

        public void Show(Texture2D photo)
        {
            gameObject.SetActive(true);
            _rawImageFitter.SetTexture(photo);
        }
        
        protected override void Awake()
        {
            base.Awake();
            _buttonCancel.onClick.AddListener(Hide);
            _buttonSave.onClick.AddListener(SaveClickHandler);
        }

        private void SaveClickHandler()
        {
            PhotoRecordingModule.SaveRecordedPhoto();
            // The view closes only from the popup's callback, so the photo stays behind the
            // message until it is dismissed.
            Message.Show(LocalizationIds.YourPhotoSaved, "Cool", _ => { Hide(); });
        }
    }
}
