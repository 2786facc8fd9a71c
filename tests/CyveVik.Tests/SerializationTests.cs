/*
 * Checks three library behaviours: serialized data survives a byte round trip with nested pose
 * lists, an object array carries a type id that picks the class to rebuild, and the users model
 * keeps only the newest version of a per-user record. Each test builds values, passes them through
 * the library and compares what comes back.
 */
using System.Collections.Generic;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Libs.SerializationLib.Data;
using CyveVik.Libs.SerializationLib.Data.Common;
using UnityEngine;
using Xunit;

namespace CyveVik.Tests
{
    public class SerializationTests
    {
        [Fact]
        public void SerializedDataSurvivesProtocolBytesWithNestedData()
        {
            var data = new UniversalSerializedData
            {
                ActivityStartId = 1234567890123L,
                Int = 7,
                IntArray = new[] {1, 2},
                StringArray = new[] {"a", "b"},
                PoseList = new List<PoseSerializedData> {new Pose(new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0))}
            };

            // The copy starts empty, so every value asserted below must have been written by
            // SerializeBytes and read by DeserializeBytes.
            var copy = new UniversalSerializedData();
            copy.DeserializeBytes(data.SerializeBytes());

            Assert.Equal(1234567890123L, copy.ActivityStartId);
            Assert.Equal(new[] {1, 2}, copy.IntArray);
            Assert.Equal(new[] {"a", "b"}, copy.StringArray);
            Pose pose = copy.PoseList[0];
            Assert.Equal(new Vector3(1, 2, 3), pose.position);
            // The rotations are compared with the type's own == operator rather than Assert.Equal.
            Assert.True(pose.rotation == Quaternion.Euler(0, 90, 0));
        }

        [Fact]
        public void TypeIdTellsWhichDataToRebuild()
        {
            object[] sent = SerializedData.Serialize(new Vector3SerializedData {X = 1, Y = 2, Z = 3});

            var received = SerializedData.Deserialize(sent);

            Assert.IsType<Vector3SerializedData>(received);
            Assert.Equal(3f, ((Vector3SerializedData) received).Z);
            // An array the library cannot rebuild from, here a single int, gives null rather than
            // an exception.
            Assert.Null(SerializedData.Deserialize(new object[] {1}));
        }

        [Fact]
        public void ContainersKeepOnlyNewerVersions()
        {
            // The users model is static and shared by every test, so it is cleared first.
            UsersModel.ResetData();
            UsersModel.Handle(new BadgeData {UserId = 5, Version = 2, Name = "new"});
            // Version 1 arrives after version 2 for the same user and must be ignored.
            UsersModel.Handle(new BadgeData {UserId = 5, Version = 1, Name = "old"});

            Assert.Equal("new", UsersModel.GetOrInitSession<BadgeData>(5).Name);
            Assert.Equal(BadgeData.Id, UsersModel.GetOrInitSession<BadgeData>(5).DataId);
        }
    }
}
