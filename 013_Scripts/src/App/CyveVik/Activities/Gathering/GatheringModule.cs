using CyveVik.Activities.Model.Enumerations;
using CyveVik.App.Screens.Game.Gameplay.Runtimes.Entities;
using UnityEngine;

namespace CyveVik.Activities.Modules.Gathering
{
    public class GatheringModule : BaseActivitiesModule<GatheringModule>
    {
    }
}
