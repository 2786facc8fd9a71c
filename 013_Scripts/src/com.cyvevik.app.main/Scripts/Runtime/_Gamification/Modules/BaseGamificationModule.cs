/*
 * Registers the inspector-assigned gamification items with GamificationModel while the component
 * is enabled and removes them on disable; subclasses that override these hooks must call base to
 * keep that pairing.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Gamification.Model;
using CyveVik.Gamification.Model.Data;
using PrinoNo.AssFramework.Core.Modules;

namespace CyveVik.Gamification.Modules
{
    public abstract class BaseGamificationModule<T> : BaseMonoModule<T> 
        where T : BaseGamificationModule<T>
    {
        [SerializeField] private List<GamificationItemData> _gamificationItems;

        protected virtual void OnEnable()
        {
            GamificationModel.AddItems(_gamificationItems);
        }

        protected virtual void OnDisable()
        {
            GamificationModel.RemoveItems(_gamificationItems);
        }
    }
}
