/*
 * Inspector-only settings for laying out copies of a prefab: per-axis counts, spacing and local
 * angles. The class itself has no logic.
 */
using UnityEngine;

namespace CyveVik.Core.Components
{
    [AddComponentMenu("zMEET/GameObjectsGenerator")]
    public class GameObjectsGenerator : MonoBehaviour
    {
        public GameObject _prefab;
        public bool _fromCenter;
        public Vector3Int _numObjects = Vector3Int.one;
        public Vector3 _spaces = Vector3.right + Vector3.forward;
        public Vector3 _localAngles = Vector3.zero;
    }
}
