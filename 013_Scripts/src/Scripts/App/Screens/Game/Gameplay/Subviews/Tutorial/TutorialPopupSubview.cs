/*
 * Popup that pages through the tutorial pages held by TutorialModel. Each enable resets the model
 * to its first page and shows it. Next and previous move the model and show the new page, and
 * close the popup when there is no page in that direction. Button listeners live only while
 * enabled, but the model's show request is subscribed from Start until destroy. The shown page is
 * tracked so it can be hidden before another appears or when the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Model.Tutorial;
using CyveVik.App.Model.Tutorial.Interfaces;
using CyveVik.App.Screens.Common;
using CyveVik.Core.Modules.Localization.Components.Localizers;

namespace CyveVik.App.Screens.Game.Gameplay.Subviews.Tutorial
{
    public sealed class TutorialPopupSubview : BasePopupSubview
    {
        [SerializeField] private Button _buttonClose;
        [SerializeField] private Button _buttonNext;
        [SerializeField] private Button _buttonPrev;
        [SerializeField] private Button _buttonNextBig;
        [SerializeField] private BaseTextLocalizer _textStep;
        
        private ITutorialPage _currentShownPage;
        
        
        //===================== INITIALIZATION ===================//
        
        protected override void OnEnable()
        {
            base.OnEnable();
            AddHandlers();
            // On the first activation both this and Start run the reset, and ShowCurrentPage hides
            // the earlier page each time, so only one stays visible.
            ResetAndShowCurrentPage();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            RemoveHandlers();
            // Pages are separate objects, so their content has to be hidden when the popup closes.
            HideCurrentShownPage();
        }

        private void Start()
        {
            // Stays subscribed while the popup is disabled, so a request from the model can show a
            // page then too.
            TutorialModel.OnWantShowPage += ShowCurrentPage;
            ResetAndShowCurrentPage();
        }

        private void OnDestroy()
        {
            TutorialModel.OnWantShowPage -= ShowCurrentPage;
        }

        private void AddHandlers()
        {
            _buttonClose.onClick.AddListener(Hide);
            _buttonNext.onClick.AddListener(GoNext);
            _buttonNextBig.onClick.AddListener(GoNext);
            _buttonPrev.onClick.AddListener(GoPrev);
        }

        private void RemoveHandlers()
        {
            _buttonClose.onClick.RemoveListener(Hide);
            _buttonNext.onClick.RemoveListener(GoNext);
            _buttonNextBig.onClick.RemoveListener(GoNext);
            // Removing listeners on disable keeps them from stacking up across enables.
            _buttonPrev.onClick.RemoveListener(GoPrev);
        }
        
        //===================== HANDLERS ===================//
        
        private void GoNext()
        {
            if (TutorialModel.CanGoNext)
            {
                TutorialModel.GoNextPage();
                ShowCurrentPage();
            }
            else
            {
                // Next on the last page closes the popup. _buttonNextBig stays visible there,
                // since only _buttonNext is hidden.
                Hide();    
            }
        }

        private void GoPrev()
        {
            if (TutorialModel.CanGoPrev)
            {
                TutorialModel.GoPrevPage();
                ShowCurrentPage();
            }
            else
            {
                Hide();
            }
        }

        private void ShowCurrentPage()
        {
            HideCurrentShownPage();
            _buttonNext.gameObject.SetActive(TutorialModel.CanGoNext);
            _buttonPrev.gameObject.SetActive(TutorialModel.CanGoPrev);
            // Indices are zero-based and shown one-based: CurrentIndex 0 with MaxIndex 2 displays
            // step 1 of 3.
            _textStep.ChangeId("Step0of1", TutorialModel.CurrentIndex + 1, TutorialModel.MaxIndex + 1);
            _currentShownPage = TutorialModel.CurrentPage;
            _currentShownPage.Show();
        }

        private void HideCurrentShownPage()
        {
            // _currentShownPage is null until the first page is shown.
            _currentShownPage?.Hide();
        }

        private void ResetAndShowCurrentPage()
        {
            TutorialModel.ResetPage();
            ShowCurrentPage();
        }
    }
}
