/*
 * Viewer-side display of a running presentation for one game. On enable it subscribes to stored
 * session updates from RoomsModel and to pointer messages from ChatService, then renders the
 * room's current session. Each update is filtered by _gameId and passed to the SlideItem, together
 * with the slides from PresentationsModule for session updates. Both handlers are removed on
 * disable.
 */
using TMPro;
using UnityEngine;
using RenderHeads.Media.AVProVideo;
using UnityEngine.Events;
using CyveVik.Core.Model.Common.Interfaces;
using CyveVik.Core.Model.Models.Rooms;
using CyveVik.Core.Model.Models.Users;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Core.Services.Chat;
using CyveVik.Gamification.Modules.Presentations.Model.Data;
using CyveVik.Gamification.Model.EnumAttributes;
using CyveVik.Gamification.Model.Utils;
using PrinoNo.EnumLib.Model.Interfaces;
using DG.Tweening;

namespace CyveVik.Gamification.Modules.Presentations.Components.Items
{
    public sealed class PresentationVisualizerItem : MonoBehaviour, IWithEnum
    {
        [GameEnum]
        [SerializeField] private int _gameId = default;
        [SerializeField] private SlideItem _slideItem = default;

        private void OnEnable()
        {
            RoomsModel.DataEvents.AddHandler<PresentationSessionData>(HandlePresentationStored);
            ChatService.DataEvents.AddHandler<PresentationVolatileData>(PresentationVolatileHandler);
            StartVisualization();
        }

        private void OnDisable()
        {
            RoomsModel.DataEvents.RemoveHandler<PresentationSessionData>(HandlePresentationStored);
            ChatService.DataEvents.RemoveHandler<PresentationVolatileData>(PresentationVolatileHandler);
        }

        private void StartVisualization()
        {
            var data = RoomsModel.GetOrInitSession<PresentationSessionData>(NavigationSystem.RoomId);

            // A stored session whose LastActivityId differs from the game's last activity is
            // treated as belonging to another run, and it is reset to the first slide with no text
            // before display.
            if (data.LastActivityId != GamesUtil.GetLastActivityId(_gameId))
            {
                data.Reset();
            }

            // GameId is set locally so that the filter in HandlePresentationStored passes for this
            // first render.
            data.GameId = _gameId;
            HandlePresentationStored(data);
        }

        private void HandlePresentationStored(PresentationSessionData data)
        {
            if (data.GameId == _gameId)
            {
                var slides = PresentationsModule.GetSlidesOrNull(_gameId);
                _slideItem.UpdateSlideView(slides, data);
            }
        }

        private void PresentationVolatileHandler(PresentationVolatileData data)
        {
            if (data.GameId == _gameId)
            {
                _slideItem.UpdatePointerView(data);
            }
        }
    }
}
