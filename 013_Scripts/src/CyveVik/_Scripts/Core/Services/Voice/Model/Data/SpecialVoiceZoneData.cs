/*
 * Serializable settings for one special voice zone: a mode, a room id and an inclusive range of
 * area indices within that room.
 */
using System;
using CyveVik.Core.Model.Rooms.EnumAttributes;
using PrinoNo.CoreLib.Attributes;

namespace CyveVik.Core.Services.Voice.Model.Data
{
    [Serializable]
    public class SpecialVoiceZoneData
    {
        public enum Mode
        {
            Speakers,
            SpeakersAndNearby,
            All
        }

        public Mode _mode;

        [RoomEnum]
        public int _roomId;
        
        [Range255] public int _startAreaIndex = 1;
        [Range255] public int _endAreaIndex = 255;
    }
}
