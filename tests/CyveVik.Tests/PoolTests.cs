/*
 * Checks a pool of Holder components that the constructor sets up once with a prefab and a
 * container. The tests confirm that it hands out clones parented under the container, reuses
 * deactivated objects before making new ones, and keeps its active and inactive counts in step.
 * xUnit builds a new PoolTests for each test, so each test gets a fresh pool and Engine.Reset runs
 * first.
 */
using System.Collections.Generic;
using PrinoNo.CoreLib.Patterns.Pool;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace CyveVik.Tests
{
    public class PoolTests
    {
        private readonly Holder _prefab;
        private readonly Transform _container;
        private readonly Pool<Holder> _pool = new Pool<Holder>();

        public PoolTests()
        {
            // Engine.Reset runs before any object is created, so the prefab and container are the
            // first objects made for this test.
            Engine.Reset();
            _prefab = new GameObject("Item").AddComponent<Holder>();
            _container = new GameObject("Container").transform;
            _pool.InitIfNotYet(_prefab, _container);
        }

        [Fact]
        public void CreateOrActivate_InstantiatesThePrefabUnderTheContainer()
        {
            // A second InitIfNotYet with another prefab and no container is expected to change
            // nothing; the asserts below show this because the clone is not the first prefab and
            // sits under the first container.
            _pool.InitIfNotYet(new GameObject("Other").AddComponent<Holder>(), null);

            var item = _pool.CreateOrActivate();

            Assert.NotSame(_prefab, item);
            Assert.Same(_container, item.transform.parent);
            Assert.True(item.gameObject.activeSelf);
            Assert.Equal(1, _pool.NumActive);
        }

        [Fact]
        public void Deactivate_ThenCreateOrActivate_ReusesTheSameObject()
        {
            var item = _pool.CreateOrActivate();
            _pool.Deactivate(item);
            Assert.False(item.gameObject.activeSelf);
            Assert.Equal(0, _pool.NumActive);

            // Reuse shows three ways: the same instance comes back, the inactive count drops to
            // zero, and the container still holds one child.
            Assert.Same(item, _pool.CreateOrActivate());
            Assert.True(item.gameObject.activeSelf);
            Assert.Equal(0, _pool.NumInactive);
            Assert.Equal(1, _container.childCount);
        }

        [Fact]
        public void DeactivateAndClear_DeactivatesEveryItemAndEmptiesTheList()
        {
            var items = new List<Holder> { _pool.CreateOrActivate(), _pool.CreateOrActivate() };
            var copy = items.ToArray();

            // DeactivateAndClear is an extension on the list; the array keeps the references so
            // the items can be checked after the list is emptied.
            items.DeactivateAndClear(_pool);

            Assert.Empty(items);
            Assert.All(copy, item => Assert.False(item.gameObject.activeSelf));
            Assert.Equal(2, _pool.NumInactive);
            Assert.Equal(0, _pool.NumActive);
        }
    }
}
