/*
 * Starts a figure-color poll when its game enters the running state. PollsModule receives the
 * inspector's sprite and color lists, the game's last activity id and the captain role.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Core.Model.Common.EnumAttributes;
using CyveVik.Gamification.Entities.Game;
using CyveVik.Gamification.Modules.Polls.Model.Data.Misc;
using CyveVik.Gamification.Modules.Polls.Model.Data.Settings;
using CyveVik.Gamification.Model.Utils;

namespace CyveVik.Gamification.Modules.Polls.Entities
{
    public class FigureColorPollGameEntity : ServerSharedSettingsGameEntity<FigureColorSettingsData>
    {
        [SerializeField] List<Sprite> _sprites;
        [SerializeField] List<Color> _colors;

        [PlayerRole.PlayerRoleEnum]
        [SerializeField] int _playerRoleCaptain;

        protected override void StartGameRunning()
        {
            base.StartGameRunning();

            // The serialized lists are passed as they are, not copied.
            PollsModule.HandleFigureColorStarted(new FigureColorPollData {Sprites = _sprites, Colors = _colors, LastActivityId = GamesUtil.GetLastActivityId(GameId), PlayerRoleCaptain = _playerRoleCaptain});
        }
    }
}
