/*
 * Index arithmetic for a grid of xSize by zSize cells numbered row by row along x, with every
 * number shifted by an offset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyveVik.Core.Model.Rooms.Utils
{
    public static class IndicesUtil
    {
        public static List<int> GetNearbyIndices(int indexWithOffset, int xSize, int zSize, int indexOffset)
        {
            var index = GetIndex(indexWithOffset, xSize, indexOffset);
            return GetNearbyIndices(index.X, index.Z, xSize, zSize, indexOffset);
        }

        public static Index GetIndex(Vector3 local, int xSize, int zSize)
        {
            // Scales a 0 to 1 coordinate to a cell and clamps it. With 10 cells, x 0.37 gives 3,
            // and x 1.0 gives 9 rather than 10.
            var positionXIndex = Mathf.Clamp((int)(local.x * xSize), 0, xSize - 1);
            var positionZIndex = Mathf.Clamp((int)(local.z * zSize), 0, zSize - 1);
            return new Index { X = positionXIndex, Z = positionZIndex };
        }

        public static Index GetIndex(int indexWithOffset, int xSize, int indexOffset)
        {
            // Inverse of GetFromIndex: with xSize 10 and offset 1, number 23 becomes 22, which
            // gives X 2 and Z 2.
            var unoffsetedIndex = indexWithOffset - indexOffset;
            var moduleForX = unoffsetedIndex % xSize;
            var integralForZ = unoffsetedIndex / xSize;
            return new Index { X = moduleForX, Z = integralForZ };
        }

        public static int GetFromIndex(Index index, int xSize, int indexOffset)
        {
            return index.Z * xSize + index.X + indexOffset;
        }

        /// <summary>
        /// Returns the cell and those of its neighbours that lie inside the grid, up to nine
        /// numbers. The corner cell 0, 0 of a 10 by 10 grid with offset 1 gives 1, 2, 11, 12.
        /// </summary>
        public static List<int> GetNearbyIndices(int xIndex, int zIndex, int xSize, int zSize, int indexOffset)
        {
            var minXIndex = Mathf.Max(0, xIndex - 1);
            var minZIndex = Mathf.Max(0, zIndex - 1);
            var maxXIndex = Mathf.Min(xSize - 1, xIndex + 1);
            var maxZIndex = Mathf.Min(zSize - 1, zIndex + 1);
            var indices = new List<int>();
            for (var z = minZIndex; z <= maxZIndex; z++)
            {
                var offsetedZ = z * xSize;
                for (var x = minXIndex; x <= maxXIndex; x++)
                {
                    var index = offsetedZ + x + indexOffset;
                    indices.Add(index);
                }
            }
            return indices;
        }

        public struct Index
        {
            public int X;
            public int Z;
        }
    }
}
