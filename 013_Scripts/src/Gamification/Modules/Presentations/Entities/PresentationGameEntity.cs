/*
 * Game entity that loads a presentation's slides while the game runs. When running starts, it
 * reads the server-shared settings and downloads the text at SlidesUrl. On success, the text is
 * split into one slide per line and handed to PresentationsModule together with the control role.
 * On failure, the download is retried after _tryingInterval seconds. Finishing the game notifies
 * PresentationsModule.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using CyveVik.Core.Model.Common.EnumAttributes.PlayerRole;
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Core.Modules.Loadings;
using CyveVik.Gamification.Entities.Game;
using CyveVik.Gamification.Model;
using CyveVik.Gamification.Model.Enumerations;
using CyveVik.Gamification.Modules.Presentations.Model.Data;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Gamification.Modules.Presentations.Entities
{
    public class PresentationGameEntity : ServerSharedSettingsGameEntity<PresentationSettingsData>
    {
        [PlayerRoleEnum]
        [SerializeField] private int _playerRoleForControl = default;
        [SerializeField] private float _tryingInterval = 3;

        private PresentationSettingsData _settings;

        public override GameKind GameKind => GameKind.Presentation;

        private bool IsRunning => GamesStatesModel.GetGameState(GameId) == GameState.Running;

        protected override void StartGameRunning()
        {
            base.StartGameRunning();
            InitSettings();
            StartLoadingIfCan();
        }

        protected override void FinishGameRunning()
        {
            base.FinishGameRunning();
            PresentationsModule.HandlePresentationFinished(GameId);
        }

        private void InitSettings()
        {
            _settings = EventSharedModel.GetOrInitServer<PresentationSettingsData>(SettingsDataId);
        }

        private void StartLoadingIfCan()
        {
            // Missing settings or an empty SlidesUrl mean no download and no retry.
            if (IsRunning && _settings != null && !string.IsNullOrEmpty(_settings.SlidesUrl))
            {
                LoadingsModule.Load(_settings.SlidesUrl, null, LoadingSuccessHandler, LoadingFailHandler);
            }
        }

        private void LoadingSuccessHandler(DownloadHandler handler)
        {
            // The game may have stopped while the download was in flight; a result that arrives
            // then is dropped.
            if (IsRunning)
            {
                // Example: "a.png\nb.mp4\n" gives three entries: "a.png", "b.mp4" and an empty
                // last one.
                var slides = handler.text.Split('\n');
                PresentationsModule.HandlePresentationLoaded(GameId, _playerRoleForControl, slides);
            }
        }

        private void LoadingFailHandler()
        {
            if (IsRunning)
            {
                // The retry goes back through StartLoadingIfCan, so it stops once the game is no
                // longer running.
                CoroutinesUtil.CallAfter(_tryingInterval, this, StartLoadingIfCan);
            }
        }
    }
}
