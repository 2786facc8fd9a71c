/*
 * Maps world positions to numbered areas in a grid laid over a room, and back again. The room's
 * transform defines a unit box, with x and z from 0 to 1 and y from -0.5 to 0.5 in local space.
 * The box is split into _numAreasX by _numAreasZ cells numbered from _startAreaIndex, and
 * IndicesUtil does the row-major index arithmetic.
 */
using System.Collections.Generic;
using CyveVik.Core.Model.Rooms.EnumAttributes;
using CyveVik.Core.Model.Rooms.Utils;
using PrinoNo.CoreLib.Attributes;
using UnityEngine;

namespace CyveVik.Core.Model.Rooms.Data
{
    [System.Serializable]
    public class RoomAreasData
    {
        public Transform _transformRoomAreas;
        [Range255]
        public int _order = 255;
        [RoomEnum]
        public int _roomId = 1;
        [RoomEnum]
        public List<int> _roomsToObserve = new List<int> { 0 };
        [Range255]
        public int _startAreaIndex = 1;
        [Range255]
        public int _numAreasX = 10;
        [Range255]
        public int _numAreasZ = 10;

        private int NumAreas => _numAreasX * _numAreasZ;
        /// <summary>
        /// With the defaults, 10 by 10 areas starting at 1 give indices 1 to 100.
        /// </summary>
        private int EndAreaIndex => _startAreaIndex + NumAreas - 1;

        public int GetAreaIndexFor(Vector3 worldPosition)
        {
            var localPositionSpace = _transformRoomAreas.InverseTransformPoint(worldPosition);
            // Returns 0 for points outside the box, which HasArea rejects whenever _startAreaIndex
            // is above 0.
            if (localPositionSpace.x < 0 || localPositionSpace.x > 1)
            {
                return 0;
            }
            if (localPositionSpace.y < -0.5f || localPositionSpace.y > 0.5f)
            {
                return 0;
            }
            if (localPositionSpace.z < 0 || localPositionSpace.z > 1)
            {
                return 0;
            }
            var index = IndicesUtil.GetIndex(localPositionSpace, _numAreasX, _numAreasZ);
            return IndicesUtil.GetFromIndex(index, _numAreasX, _startAreaIndex);
        }

        public bool HasArea(int areaIndex)
        {
            return areaIndex >= _startAreaIndex && areaIndex <= EndAreaIndex;
        }

        public List<int> GetNearbyAreasIndices(int areaIndex)
        {
            return IndicesUtil.GetNearbyIndices(areaIndex, _numAreasX, _numAreasZ, _startAreaIndex);
        }

        /// <summary>
        /// localAreaPosition is measured in cell units from the cell centre on x and z, and passes
        /// through unscaled on y. Example with the defaults: area 23 gives cell X 2, Z 2, so a zero
        /// offset lands at local (0.25, y, 0.25).
        /// </summary>
        public Vector3 TransformPoint(Vector3 localAreaPosition, int areaIndex)
        {
            var index = IndicesUtil.GetIndex(areaIndex, _numAreasX, _startAreaIndex);
            var scaleX = 1f / _numAreasX;
            var scaleZ = 1f / _numAreasZ;
            var localPositionInRoomSpace = new Vector3(
                (0.5f + index.X + localAreaPosition.x) * scaleX,
                localAreaPosition.y,
                (0.5f + index.Z + localAreaPosition.z) * scaleZ
                );
            return _transformRoomAreas.TransformPoint(localPositionInRoomSpace);
        }
    }
}
