/*
 * Connects the poll module's start events to the matching popups while the HUD is enabled.
 * OnEnable first hides every popup, so each appears only when its StartWith activates it, then
 * subscribes each StartWith. OnDisable removes the same subscriptions.
 */
using UnityEngine;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using CyveVik.App.Screens.Common;
using CyveVik.Core.Modules.Localization.Components.Localizers;

namespace CyveVik.Activities.Modules.Polls.Subviews
{
    public class PollsHudSubview : BaseHudSubview
    {
        [SerializeField] private PicturesPollPopupSubview _picturesPollPopupSubview;
        
        [SerializeField] private MatrixPollPopupSubview _matrixPollPopupSubview;
        
        [SerializeField] private DiagramPollPopupSubview _diagramPollPopupSubview;
        
        [SerializeField] private FinalPollPopupSubview _finalPollPopupSubview;
        
        [SerializeField] private TablePollPopupSubview _tablePollPopupSubview;
        
        [SerializeField] private FigureColorPollPopupSubview _figureColorPollPopupSubview;

        [SerializeField] private ThemePopupSubview _themePopupSubview;

        protected override void OnEnable()
        {
            base.OnEnable();
            // Popups start hidden, so their OnEnable work, such as building items in the pictures
            // and figure-color popups, runs on the SetActive(true) inside StartWith.
            _picturesPollPopupSubview.gameObject.SetActive(false);
            _matrixPollPopupSubview.gameObject.SetActive(false);
            _diagramPollPopupSubview.gameObject.SetActive(false);
            _finalPollPopupSubview.gameObject.SetActive(false);
            _tablePollPopupSubview.gameObject.SetActive(false);
            _figureColorPollPopupSubview.gameObject.SetActive(false);
            _themePopupSubview.gameObject.SetActive(false);

            // Handlers target the popup components themselves, so events reach a popup even while
            // it is inactive; StartWith is what shows it.
            PollsModule.OnStartPicturesPoll += _picturesPollPopupSubview.StartWith;
            PollsModule.OnStartMatrixPoll += _matrixPollPopupSubview.StartWith;
            PollsModule.OnStartDiagramPoll += _diagramPollPopupSubview.StartWith;
            PollsModule.OnStartFinalPoll += _finalPollPopupSubview.StartWith;
            PollsModule.OnStartTablePoll += _tablePollPopupSubview.StartWith;
            PollsModule.OnStartFigureColorPoll += _figureColorPollPopupSubview.StartWith;
            PollsModule.OnStartTheme += _themePopupSubview.StartWith;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Every += in OnEnable needs its -= here. Otherwise a disabled HUD still forwards
            // events, and re-enabling adds a second subscription so StartWith runs twice per
            // event. Method-group delegates compare by target and method, so these calls remove
            // the ones added above.
            PollsModule.OnStartPicturesPoll -= _picturesPollPopupSubview.StartWith;
            PollsModule.OnStartMatrixPoll -= _matrixPollPopupSubview.StartWith;
            PollsModule.OnStartDiagramPoll -= _diagramPollPopupSubview.StartWith;
            PollsModule.OnStartFinalPoll -= _finalPollPopupSubview.StartWith;
            PollsModule.OnStartTablePoll -= _tablePollPopupSubview.StartWith;
            PollsModule.OnStartFigureColorPoll -= _figureColorPollPopupSubview.StartWith;
            PollsModule.OnStartTheme -= _themePopupSubview.StartWith;
        }
    }
}
