/*
 * Gathering activities module; all behaviour comes from the generic base module.
 */
using CyveVik.Activities.Model.Enumerations;
using UnityEngine;

namespace CyveVik.Activities.Modules.Gathering
{
    public class GatheringModule : BaseActivitiesModule<GatheringModule>
    {
    }
}
