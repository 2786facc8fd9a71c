/*
 * Starts a pictures poll with the inspector-configured data when its game runs.
 */
using UnityEngine;
using CyveVik.Gamification.Entities.Game;
using CyveVik.Gamification.Modules.Polls.Model.Data.Misc;

namespace CyveVik.Gamification.Modules.Polls.Entities
{
    public class PicturesPollGameEntity : WithoutSettingsGameEntity
    {
        [SerializeField] PicturesPollData _data = new PicturesPollData();

        protected override void StartGameRunning()
        {
            base.StartGameRunning();

            // The same serialized data object is passed on every start.
            PollsModule.StartPicturesPoll(_data);
        }
    }
}
