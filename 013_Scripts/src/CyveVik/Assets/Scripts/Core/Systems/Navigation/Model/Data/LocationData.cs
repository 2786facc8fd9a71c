using System;
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Core.Systems.Navigation.Model.Data
{
    /// <summary>
    /// A place of the world that characters are put at (start, teleport, map)
    /// </summary>
    [Serializable]
    public class LocationData
    {
        public string _nameOnMapLocalizationId;
        public Transform _transformLocation;
        public bool _isMoving;

        public Pose GetRandomPose()
        {
            // FILL: a random spawn pose of the location (its spawn poses or area, from the world's data)
            return _transformLocation != null ? _transformLocation.GetPose() : Pose.identity;
        }

        public Vector3 GetCenter()
        {
            // FILL: the location's center (its area's center, from the world's data), as the map places it
            return _transformLocation != null ? _transformLocation.position : Vector3.zero;
        }
    }
}
