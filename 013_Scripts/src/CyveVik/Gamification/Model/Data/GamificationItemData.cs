/*
 * Inspector-editable pairing of a gamification slot id with the prefabs that GamificationModel
 * adds to or removes from that slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Gamification.Model.EnumAttributes;

namespace CyveVik.Gamification.Model.Data {
    [Serializable]
    public class GamificationItemData {
        [GamificationSlotsEnum] [SerializeField] public int _slotsId;

        [SerializeField] public List<GameObject> _prefabs;
    }
}
