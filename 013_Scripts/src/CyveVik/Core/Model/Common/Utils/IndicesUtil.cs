/*
 * Converts between a grid cell (X, Z) and a flat index laid out row by row along X with a constant
 * offset added, and lists the cells around a cell. The flat index is Z * xSize + X + indexOffset,
 * and both GetNearbyIndices overloads return values in that same form.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyveVik.Core.Model.Common.Utils
{
    public static class IndicesUtil
    {
        public static List<int> GetNearbyIndices(int indexWithOffset, int xSize, int zSize, int indexOffset)
        {
            Index index = GetIndex(indexWithOffset: indexWithOffset, xSize: xSize, indexOffset: indexOffset);
            return GetNearbyIndices(xIndex: index.X, zIndex: index.Z, xSize: xSize, zSize: zSize, indexOffset: indexOffset);
        }

        public static Index GetIndex(Vector3 local, int xSize, int zSize)
        {
            // Expects local coordinates scaled to 0..1: with xSize 4, x 0.5 gives 2, x 1.0 gives 4
            // and is clamped to 3, and -0.2 truncates to 0.
            int clampedX = Mathf.Clamp((int)(local.x * xSize), 0, xSize - 1);
            int clampedZ = Mathf.Clamp((int)(local.z * zSize), 0, zSize - 1);
            return new Index
            {
                X = clampedX,
                Z = clampedZ
            };
        }

        public static Index GetIndex(int indexWithOffset, int xSize, int indexOffset)
        {
            // Inverse of GetFromIndex: with offset 100 and xSize 4, index 107 gives pure index 7,
            // so X is 3 and Z is 1.
            int pureIndex = indexWithOffset - indexOffset;
            int x = pureIndex % xSize;
            int z = pureIndex / xSize;
            return new Index
            {
                X = x,
                Z = z
            };
        }

        public static int GetFromIndex(Index index, int xSize, int indexOffset) => index.Z * xSize + index.X + indexOffset;

        public static List<int> GetNearbyIndices(int xIndex, int zIndex, int xSize, int zSize, int indexOffset)
        {
            // Builds the 3x3 block around the cell, trimmed at the grid edges and including the
            // cell itself: in a 4x3 grid cell (0,0) yields 0, 1, 4, 5 plus the offset, while an
            // inner cell yields nine indices.
            int startNeighborX = Mathf.Max(0, xIndex - 1);
            int startNeighborZ = Mathf.Max(0, zIndex - 1);
            int endNeighborX = Mathf.Min(xSize - 1, xIndex + 1);
            int endNeighborZ = Mathf.Min(zSize - 1, zIndex + 1);

            var indices = new List<int>();
            for(int iZ = startNeighborZ; iZ <= endNeighborZ; iZ++)
            {
                int iZX = iZ * xSize;

                for(int iX = startNeighborX; iX <= endNeighborX; iX++)
                {
                    int curIndex = iZX + iX + indexOffset;
                    indices.Add(curIndex);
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
