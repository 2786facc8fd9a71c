/*
 * Describes one named run of consecutive enum indices, serialized by Unity.
 */
using System;

namespace PrinoNo.EnumLib.Model.Data
{
    [Serializable]
    public class EnumItem
    {
        public string _name;
        public int _startIndex;
        public int _count = 1;
    }
}
