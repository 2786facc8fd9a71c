/*
 * Inspector-set grid of numbered areas laid over the unit box of _transformRoomAreas. It maps
 * world positions to area indices and maps area-local points back to world space. Areas are
 * numbered from _startAreaIndex across _numAreasX by _numAreasZ cells.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Core.Model.Common.Attributes;
using CyveVik.Core.Model.Common.EnumAttributes.Room;
using CyveVik.Core.Model.Common.Utils;

namespace CyveVik.Core.Model.Common.Data.Room
{
    [System.Serializable]
    public class RoomAreasData
    {
        [IndexRange] public int _order = 255;

        [RoomEnum] public int _roomId = 1;


        [RoomEnum] public List<int> _roomsToObserve = new List<int>() { 0 };

        [IndexRange] public int _startAreaIndex = 1;

        [IndexRange] public int _numAreasX = 10;

        [IndexRange] public int _numAreasZ = 10;

        public Transform _transformRoomAreas;

        private int NumAreas => _numAreasX * _numAreasZ;

        /// <summary>
        /// Example: with the defaults of 10 by 10 areas starting at 1, EndAreaIndex is 1 + 100 - 1
        /// = 100, so HasArea accepts 1 to 100.
        /// </summary>
        private int EndAreaIndex => _startAreaIndex + NumAreas - 1;

        /// <summary>
        /// The box is x and z in [0, 1] and y in [-0.5, 0.5] in local space. Points outside it
        /// return 0.
        /// </summary>
        public int GetAreaIndexFor(Vector3 worldPosition)
        {
            Vector3 localPosition = _transformRoomAreas.InverseTransformPoint(worldPosition);

            if (localPosition.x is < 0 or > 1)
                return 0;

            if (localPosition.y is < -0.5f or > 0.5f)
                return 0;

            if (localPosition.z is < 0 or > 1)
                return 0;

            return IndicesUtil.GetFromIndex(IndicesUtil.GetIndex(localPosition, _numAreasX, _numAreasZ), _numAreasX, _startAreaIndex);
        }

        public bool HasArea(int areaIndex) => areaIndex >= _startAreaIndex && areaIndex <= EndAreaIndex;
 
        public List<int> GetNearbyAreasIndices(int areaIndex) => IndicesUtil.GetNearbyIndices(areaIndex, _numAreasX, _numAreasZ, _startAreaIndex);

        /// <summary>
        /// The local x and z values are offsets from the cell centre in cell units, and y passes
        /// through unscaled. Example: with 10 cells on x, cell X 3 and local x 0 give (0.5 + 3 + 0)
        /// * 0.1 = 0.35 across the box.
        /// </summary>
        public Vector3 TransformPoint(Vector3 localAreaPosition, int areaIndex)
        {
            IndicesUtil.Index index = IndicesUtil.GetIndex(areaIndex, _numAreasX, _startAreaIndex);

            float xt = 1f / _numAreasX;
            float zt = 1f / _numAreasZ;

            float x = (.5f + index.X + localAreaPosition.x) * xt;
            float y = localAreaPosition.y;
            float z = (.5f + index.Z + localAreaPosition.z) * zt;

            return _transformRoomAreas.TransformPoint(new Vector3(x, y, z));
        }
    }
}
