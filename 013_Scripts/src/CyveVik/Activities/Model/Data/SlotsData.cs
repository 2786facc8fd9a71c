/*
 * Inspector-serializable pairing of one slots id with the prefabs to place in those slots.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Model.EnumAttributes;

namespace CyveVik.Activities.Model.Data
{
    [System.Serializable]
    public class SlotsData
    {
        [ActivitiesSlotsEnum] [SerializeField] public int _slotsId;
        [SerializeField] public List<GameObject> _prefabs;
    }
}
