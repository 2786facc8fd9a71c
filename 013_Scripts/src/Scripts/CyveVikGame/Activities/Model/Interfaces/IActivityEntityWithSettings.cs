/*
 * An activity entity that also supplies a settings prefab.
 */
using UnityEngine;

namespace CyveVik.Activities.Model.Interfaces
{
    public interface IActivityEntityWithSettings : IActivityEntity
    {
        GameObject PrefabSettings { get; }
    }
}
