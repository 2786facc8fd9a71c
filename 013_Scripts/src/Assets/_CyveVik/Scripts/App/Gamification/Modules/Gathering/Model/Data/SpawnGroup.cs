/*
 * Serializable spawn settings for one location: candidate prefabs, a spawn count (50 by default)
 * and a respawn maximum (5 by default). GatheringEntity receives one through InitWith and returns
 * it in OnGathered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Core.Systems.Navigation.Model.EnumAttributes;

namespace CyveVik.Gamification.Modules.Gathering.Model.Data
{
    //--------------------------------------------------------------------------------------------------------------
    [Serializable]
    public class SpawnGroup
    {
        //--------------------------------------------
        [LocationEnum, SerializeField] public int _locationId = default;
        [SerializeField] public List<GameObject> _prefabs = default;
        [SerializeField] public int _numToSpawn = 50;
        [SerializeField] public int _maxNumToReSpawn = 5;
    }
}
