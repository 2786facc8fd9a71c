using Firebase.Firestore;
using CyveVik.Activities.Model.Data;

namespace CyveVik.Activities.Modules.Flipchart.Model.Data
{
    /// <summary>
    /// Firestore settings shared by flipchart variants: the role that currently leads the team and
    /// the flag for the results stage.
    /// </summary>
    [FirestoreData]
    public class FlipchartBaseSettingsData : BaseSettingsData
    {
        /// <summary> Id роли пользователя, является на данный момент лидером команды </summary>
        [FirestoreProperty]
        public int LeaderRoleId { get; set; }

        /// <summary> Флаг для определения наступления этапа сбора результатов </summary>
        [FirestoreProperty]
        public bool NeedToCountResults { get; set; }
    }
}
