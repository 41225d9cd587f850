/*
 * Exercises three object pools in one test. A generic Pool builds items through a factory and uses
 * a predicate to decide which are free. A ClassPool reuses items handed back with Return. A
 * PrefabPool clones a component's GameObject under a parent and resets it on return. Each part
 * obtains items, checks that a fresh one is made when none is free, then hands one back and
 * expects that same instance again.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Lib
{
    public class PoolTests
    {
        [Fact]
        public void PoolsHandOutAndTakeBack()
        {
            var free = new HashSet<object>();
            // The factory marks every new item free, and free.Contains is the only test the pool
            // gets for reuse.
            var pool = new Pool<object>(() => { var o = new object(); free.Add(o); return o; }, free.Contains, 2);
            var a = pool.Obtain();
            // Taking a out of the free set marks it in use; without this the next Obtain would
            // hand a back again.
            free.Remove(a);
            var b = pool.Obtain();
            free.Remove(b);
            Assert.NotSame(a, b);
            Assert.DoesNotContain(pool.Obtain(), new[] { a, b }); // none free: a new item
            // Putting a back into the set makes it eligible again, so Obtain returns it instead of
            // creating another object.
            free.Add(a);
            Assert.Same(a, pool.Obtain());

            var classPool = new Quantum.ClassPool<List<int>>(1);
            var item = classPool.Obtain();
            Assert.NotSame(item, classPool.Obtain());
            classPool.Return(item);
            Assert.Same(item, classPool.Obtain());

            var prefab = new GameObject("Bullet").AddComponent<BoxCollider2D>();
            var parent = new GameObject("Pool").transform;
            var prefabPool = new PrefabPool<BoxCollider2D>(prefab, parent, 1, x => x.offset = Vector2.zero);
            var first = prefabPool.Obtain();
            Assert.True(first.gameObject.activeSelf);
            Assert.NotSame(prefab, first);
            var second = prefabPool.Obtain();
            Assert.Equal(2, prefabPool.TotalCount);
            second.offset = Vector2.one;
            prefabPool.Return(second);
            Assert.False(second.gameObject.activeSelf);
            Assert.Equal(Vector2.zero, second.offset);
            Assert.Same(second, prefabPool.Obtain());
        }
    }
}
