/*
 * Checks how EnumModel counts and names the values of an enum attribute. Without a container, the
 * attribute's PersistentNames decide. An active container component for the same attribute takes
 * over until its GameObject is disabled.
 */
using System.Collections.Generic;
using System.Reflection;
using PrinoNo.EnumLib.Model;
using PrinoNo.EnumLib.Model.Data;
using PrinoNo.EnumLib.Model.EnumAttributes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace CyveVik.Tests
{
    public class TestEnumAttribute : BaseEnumAttribute
    {
        public override string[] PersistentNames => new[] { "Reserved", "Admin", "Guest" };
    }

    public class TestEnumContainer : BaseEnumContainer<TestEnumAttribute>
    {
    }

    public class EnumTests
    {
        public EnumTests() => Engine.Reset();

        [Fact]
        public void WithoutContainer_CountAndNamesComeFromPersistentNames()
        {
            Assert.Equal(3, EnumModel.GetEnumCount<TestEnumAttribute>());
            Assert.Equal("Guest", EnumModel.GetEnumName<TestEnumAttribute>(2));
            // Indexes past the last name, or below zero, give an empty string rather than an
            // exception.
            Assert.Equal(string.Empty, EnumModel.GetEnumName<TestEnumAttribute>(3));
            Assert.Equal(string.Empty, EnumModel.GetEnumName<TestEnumAttribute>(-1));
        }

        [Fact]
        public void EnabledContainer_GivesCountAndNamesOfItsItemsUntilDisabled()
        {
            var go = new GameObject("Enums");
            var container = go.AddComponent<TestEnumContainer>();
            var items = (List<EnumItem>)typeof(BaseEnumContainer<TestEnumAttribute>)
                .GetField("_items", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(container);
            // _items is private, so it is filled by reflection. The item with _count 3 starting at
            // 2 covers indices 2 to 4, which makes the count 5. Index 3 is its second entry, named
            // Screen_1, so numbering starts at 0. No item covers index 1, so that name is empty.
            items.Add(new EnumItem { _name = "Admin", _startIndex = 0 });
            items.Add(new EnumItem { _name = "Screen", _startIndex = 2, _count = 3 });

            Assert.Equal(5, EnumModel.GetEnumCount<TestEnumAttribute>());
            Assert.Equal("Admin", EnumModel.GetEnumName<TestEnumAttribute>(0));
            Assert.Equal(string.Empty, EnumModel.GetEnumName<TestEnumAttribute>(1));
            Assert.Equal("Screen_1", EnumModel.GetEnumName<TestEnumAttribute>(3));
            Assert.Equal(string.Empty, EnumModel.GetEnumName<TestEnumAttribute>(5));

            // Disabling the object brings back PersistentNames: the count is 3 and index 1 reads
            // Admin.
            go.SetActive(false);
            Assert.Equal(3, EnumModel.GetEnumCount<TestEnumAttribute>());
            Assert.Equal("Admin", EnumModel.GetEnumName<TestEnumAttribute>(1));
        }
    }
}
