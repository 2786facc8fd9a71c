/*
 * Activity entity for presentations. While the activity is running and its settings hold a slides
 * URL, it downloads that URL as text, splits it into one slide URL per line and registers the
 * slides with PresentationsModule, together with the player role that may control them. A failed
 * download is retried after _tryingInterval seconds for as long as the activity is running. When
 * running finishes, the module drops the presentation.
 */
using UnityEngine;
using UnityEngine.Networking;
using CyveVik.Activities.Modules.Presentations.Model.Data;
using CyveVik.Core.Modules.Loadings;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Entities.Activity;
using CyveVik.Core.Model.Users.EnumAttributes;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Modules.Presentations.Entities
{
    public class PresentationActivityEntity : ActivityEntityWithSettings<PresentationSettingsData>
    {
        [SerializeField] [PlayerRoleEnum] private int _playerRoleForControl;
        [SerializeField] private float _tryingInterval = 3;

        public override ActivityKind ActivityKind => ActivityKind.Presentation;
        private bool IsRunning => ActivitiesStatesModel.GetActivityState(ActivityId) == ActivityState.Running;

        protected override void StartActivityRunning()
        {
            base.StartActivityRunning();

            StartLoadingIfCan();
        }

        protected override void FinishActivityRunning()
        {
            base.FinishActivityRunning();

            PresentationsModule.HandlePresentationFinished(ActivityId);
        }

        private void StartLoadingIfCan()
        {
            if (IsRunning && !string.IsNullOrEmpty(Settings.SlidesUrl))
            {
                LoadingsModule.Load(Settings.SlidesUrl, null, LoadingSuccessHandler, LoadingFailHandler);
            }
        }

        private void LoadingSuccessHandler(DownloadHandler handler)
        {
            // The running state is checked again because the activity may have stopped while the
            // download was in progress.
            if (IsRunning)
            {
                // The text is split on '\n' only, so a '\r' from CRLF text stays at the end of
                // each line; SlideItem trims each URL before using it.
                var slides= handler.text.Split("\n"[0]);
                PresentationsModule.HandlePresentationLoaded(ActivityId, _playerRoleForControl, slides);
            }
        }

        private void LoadingFailHandler()
        {
            if (IsRunning)
            {
                _tryingInterval.CallAfter(this, StartLoadingIfCan);
            }
        }
    }
}
