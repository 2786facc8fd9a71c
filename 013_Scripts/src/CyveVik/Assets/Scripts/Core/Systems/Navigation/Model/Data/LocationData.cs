using System;
using UnityEngine;

namespace CyveVik.Core.Systems.Navigation.Model.Data
{
    /// <summary>
    /// A place of the world that characters are put at (start, teleport, map): its transform is the spawn area
    /// (a unit square on its x and z, scaled), the characters facing its forward
    /// </summary>
    [Serializable]
    public class LocationData
    {
        public string _nameOnMapLocalizationId;
        public Transform _transformLocation;
        public bool _isMoving;

        public Pose GetRandomPose()
        {
            if (_transformLocation == null)
            {
                return Pose.identity;
            }

            var localPosition = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 0, UnityEngine.Random.Range(-0.5f, 0.5f));
            return new Pose(_transformLocation.TransformPoint(localPosition), _transformLocation.rotation);
        }

        public Vector3 GetCenter()
        {
            return _transformLocation != null ? _transformLocation.position : Vector3.zero;
        }
    }
}
