/*
 * The rules of the mini-game pools: they spawn, reuse and despawn their items (soft, delayed and on
 * reset), and a rotating object with an angle limit swings within it. The mini-game state machine's
 * actions and pause reaching the spawned items are in the jobs' tests (Job04, Job26, Job28, Job30
 * to Job32).
 */
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGame.ItemsPool;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Renrebex.Tests
{
    public class MiniGameFrameworkTests
    {
        [Fact]
        public void PoolSpawnsReusesAndDespawnsItems()
        {
            EngineHost.Reset();
            MariachiCostumePool pool = new GameObject("MariachiCostumePool").AddComponent<MariachiCostumePool>();
            pool.Prefab = new GameObject("MariachiCostume").AddComponent<MariachiCostumeController>();
            pool.Initialize();

            MiniGamePoolObject first = pool.SpawnItem();
            MiniGamePoolObject second = pool.SpawnItem(null);
            Assert.Equal(2, pool.NrSpawnedItems);
            Assert.True(first.gameObject.activeSelf);
            Assert.Same(second, pool.GetController(second.gameObject));

            pool.DespawnItem(first);
            Assert.Equal(new[] { second }, pool.SpawnedItems);
            Assert.False(first.gameObject.activeSelf);
            Assert.Same(first, pool.SpawnItem());

            // A soft despawn leaves the item active for its exit until the delayed despawn.
            pool.DespawnItem(second, true);
            pool.DespawnItem(second, 0.5f);
            Assert.Equal(new[] { first }, pool.SpawnedItems);
            EngineHost.RunFor(0.25f);
            Assert.True(second.gameObject.activeSelf);
            EngineHost.RunFor(0.5f);
            Assert.False(second.gameObject.activeSelf);

            // The pool grows past its size, and a reset despawns everything.
            for (int i = 0; i < 25; i++)
            {
                pool.SpawnItem();
            }
            Assert.Equal(26, pool.NrSpawnedItems);
            pool.OnReset();
            Assert.Equal(0, pool.NrSpawnedItems);
            Assert.False(first.gameObject.activeSelf);
        }

        [Fact]
        public void RotatingObjectSwingsWithinItsAngleLimits()
        {
            EngineHost.Reset();
            ObjectRotate rotate = new GameObject("Rotate").AddComponent<ObjectRotate>();
            TestGame.Set(rotate, "EnableAngleLimit", true);
            TestGame.Set(rotate, "MinZRotation", -30f);
            TestGame.Set(rotate, "MaxZRotation", 30f);
            TestGame.Set(rotate, "RotateSpeed", 60f);
            for (int frame = 0; frame < 120; frame++)
            {
                EngineHost.RunFrame();
                Assert.InRange((rotate.transform.localEulerAngles.z + 180) % 360 - 180, -30.01f, 30.01f);
            }
        }
    }
}