/*
 * Repaints a character avatar according to the universal session data of the user it belongs to.
 * Once the avatar is available, it prepares painting data for the avatar's skinned meshes and
 * applies the user's current session. It then listens for session updates until disabled, when it
 * stops listening and restores the original look. The painting only changes when the session's
 * ActivityStartId matches the start id of this component's activity.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Components;
using CyveVik.Activities.Components.Providers;
using CyveVik.Activities.Model.Utils;
using CyveVik.Activities.Modules.Skirmish.Model.Data;
using CyveVik.Activities.Modules.Skirmish.Model.Utils;
using CyveVik.Core.Components;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Enumerations;
using CyveVik.Core.Model.Users.Interfaces;
using CyveVik.Core.Model.Users.Utils;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Modules.Skirmish.Components.Performers
{
    public class PaintingPerformer : CharacterAvatarConsumer
    {
        [SerializeField] private UserIdProviderMode _userIdProviderMode = UserIdProviderMode.UseProviderInParent;
        [SerializeField] private Texture2D _textureDetail = null;
        [SerializeField] private List<Texture2D> _texturesDetailMask = null;
        [SerializeField] private ActivityIdProvider _activityIdProvider = null;

        /// <summary>
        /// Read on each access, so it follows the activity's current start id.
        /// </summary>
        private long ActivityStartId => ActivitiesUtil.GetActivityStartId(_activityIdProvider.ActivityId);
        private int UserId => _userIdProvider.UserId;
        
        /// <summary>
        /// Resolved in InitValues according to _userIdProviderMode; UserId must not be read before
        /// that.
        /// </summary>
        private IUserIdProvider _userIdProvider = null;

        private bool _wasPaintingBegun = false;
        private SkinnedMeshRenderer[] _renderers = null;
        private PaintingData _paintingData = null;
        
        
        protected override void ConsumeCharacterAvatar()
        {
            BeginPaintingIfNeed();
        }

        private void OnDisable()
        {
            FinishPaintingIfNeed();
        }

        private void BeginPaintingIfNeed()
        {
            // Prevents a second begin if the avatar is consumed again while painting is active.
            if (_wasPaintingBegun == false)
            {
                BeginPainting();
                _wasPaintingBegun = true;
            }
        }

        private void FinishPaintingIfNeed()
        {
            if (_wasPaintingBegun)
            {
                FinishPainting();
                _wasPaintingBegun = false;
            }
        }

        private void BeginPainting()
        {
            InitValues();
            AddHandlers();
            // Applies the user's current session right away, instead of waiting for the next
            // update.
            Handle(UsersModel.GetUniversalSession(UserId));
        }

        private void FinishPainting()
        {
            RemoveHandlers();
            // Restores the meshes using the painting data prepared in InitValues.
            PaintingUtil.RestoreOrigin(_paintingData);
        }

        private void InitValues()
        {
            _userIdProvider = UserIdProviderUtil.InitUserIdProviderFor(gameObject, _userIdProviderMode);

            // Painting data is prepared once per component and reused on later begins, while the
            // user id provider is resolved again on each begin.
            if (_paintingData == null)
            {
                _renderers = AvatarProvider.GameObjectAvatar.GetComponentsInChildren<SkinnedMeshRenderer>();

                _paintingData = PaintingUtil.InitFor(_renderers, _textureDetail, _texturesDetailMask);
            }
        }


        private void AddHandlers()
        {
            UsersModel.DataEvents.AddHandler<UniversalSessionUserData>(UniversalSessionUserHandler);
        }


        private void RemoveHandlers()
        {
            UsersModel.DataEvents.RemoveHandler<UniversalSessionUserData>(UniversalSessionUserHandler);
        }

        private void UniversalSessionUserHandler(UniversalSessionUserData data)
        {
            // Session updates for other users are ignored.
            if (data.UserId == UserId)
            {
                Handle(data);
            }
        }

        private void Handle(UniversalSessionUserData data)
        {
            if (data.Data.ActivityStartId == ActivityStartId)
            {
                // The session's Int value selects which painting is applied.
                PaintingUtil.SwitchTo(data.Data.Int, _paintingData);
            }
        }
    }
}
