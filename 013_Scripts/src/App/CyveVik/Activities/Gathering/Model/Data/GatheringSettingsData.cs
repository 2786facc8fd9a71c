/*
 * Firestore settings for the gathering activity, which add nothing to the scoreboard base.
 * SpawnGroup holds the inspector-set location, prefabs, batch size and respawn limit for one group
 * of collectibles.
 */
using System.Collections.Generic;
using Firebase.Firestore;
using CyveVik.Activities.Model.Data.Scoreboard;
using CyveVik.Core.Systems.Navigation.Model.EnumAttributes;
using UnityEngine;

namespace CyveVik.Activities.Modules.Gathering.Model.Data
{
    [FirestoreData]
    public class GatheringSettingsData : BaseScoreboardSettingsData
    {
        
    }

	[System.Serializable]
    public class SpawnGroup
    {
        [SerializeField, LocationEnum]
        public int _locationId;
        [SerializeField]
        public List<GameObject> _prefabs;
        [SerializeField]
        public int _numToSpawn = 50;
        [SerializeField]
        public int _maxNumToReSpawn = 5;
    }
}
