/*
 * Base classes that give activity components their activity id through a serialized
 * ActivityIdProvider; the generic variant also reads that activity's typed settings from
 * ActivitiesSettingsModel on every access.
 */
using UnityEngine;
using CyveVik.Activities.Components.Providers;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data;

namespace CyveVik.Activities.Components
{
    public abstract class BaseActivityComponent : MonoBehaviour
    {
        protected int ActivityId => _activityIdProvider.ActivityId;
        
        protected bool IsActivityStartIdAsInUniversalSessionUser() {
            // True only when the ActivityStartId stored in the current universal session equals
            // the start id the provider derives for this activity.
            return Core.Model.Users.UsersModel.CurrentUniversalSession.Data.ActivityStartId == _activityIdProvider.ActivityStartId;
        }

        [SerializeField]
        private ActivityIdProvider _activityIdProvider;
    }

    public abstract class BaseActivityComponent<T> : BaseActivityComponent where T : BaseSettingsData, new()
    {
        protected T Settings => ActivitiesSettingsModel.GetSettings<T>(ActivityId);
    }
}
