/*
 * Adds this module's serialized slot entries to SlotsModel while the component is enabled and
 * removes the same list when it is disabled. Subclasses that override OnEnable or OnDisable must
 * call the base method to keep the add and the remove paired.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data;
using PrinoNo.AssFramework.Core.Modules;

namespace CyveVik.Activities.Modules
{
  public abstract class BaseActivitiesModule<T> : BaseMonoModule<T> where T : BaseActivitiesModule<T>
  {
    #region Fields
    [FormerlySerializedAs("_gamificationItems")]
    [SerializeField] private List<SlotsData> _slotsItems;
    #endregion

    #region Protected methods
    protected virtual void OnEnable()
    {
      SlotsModel.AddItems(_slotsItems);
    }

    protected virtual void OnDisable()
    {
      SlotsModel.RemoveItems(_slotsItems);
    }
    #endregion
  }
}
