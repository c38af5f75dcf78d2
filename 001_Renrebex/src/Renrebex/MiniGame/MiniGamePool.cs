/*
 * Base of the mini-game's object pools. Initialize makes PoolSize inactive copies of Prefab under
 * the pool. SpawnItem activates a free copy, making a new one when all are in use, resets it and
 * lists it in SpawnedItems. DespawnItem takes an item off that list and deactivates it; a soft
 * despawn leaves it active and updated (for its exit animation) until a later despawn, and a
 * delayed despawn deactivates it after the delay. Updates and pause reach every active item, and
 * OnReset despawns them all.
 */
using System.Collections;
using System.Collections.Generic;
using Renrebex.MiniGame.ItemsPool;
using UnityEngine;

namespace Renrebex.MiniGame
{
    public abstract class MiniGamePool : MiniGameObject
    {
        [SerializeField]
        public MiniGamePoolObject Prefab;

        /// <summary>
        /// Every copy this pool has made, spawned or not.
        /// </summary>
        private List<MiniGamePoolObject> Items = new List<MiniGamePoolObject>();

        /// <summary>
        /// The spawned items plus the soft-despawned ones that are still active.
        /// </summary>
        private List<MiniGamePoolObject> ActiveItems = new List<MiniGamePoolObject>();

        private Stack<MiniGamePoolObject> FreeItems = new Stack<MiniGamePoolObject>();

        public List<MiniGamePoolObject> SpawnedItems { get; private set; } = new List<MiniGamePoolObject>();

        public int NrSpawnedItems
        {
            get { return SpawnedItems.Count; }
        }

        protected virtual int PoolSize
        {
            get { return 10; }
        }

        protected override void OnInitialize()
        {
            for (int i = 0; i < PoolSize; i++)
            {
                FreeItems.Push(CreateItem());
            }
        }

        public MiniGamePoolObject SpawnItem(Transform parent = null)
        {
            MiniGamePoolObject item = FreeItems.Count > 0 ? FreeItems.Pop() : CreateItem();

            item.transform.SetParent(parent != null ? parent : transform);
            item.gameObject.SetActive(true);
            item.OnReset();

            SpawnedItems.Add(item);
            ActiveItems.Add(item);
            return item;
        }

        public virtual void DespawnItem(MiniGamePoolObject item, bool soft = false)
        {
            SpawnedItems.Remove(item);

            // The item goes back to the free ones only once, however often it is despawned.
            if (!soft && ActiveItems.Remove(item))
            {
                item.gameObject.SetActive(false);
                item.transform.SetParent(transform);
                FreeItems.Push(item);
            }
        }

        public void DespawnItem(MiniGamePoolObject item, float delay)
        {
            SpawnedItems.Remove(item);
            StartCoroutine(DespawnAfterDelay(item, delay));
        }

        public MiniGamePoolObject GetController(GameObject go)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].gameObject == go)
                {
                    return Items[i];
                }
            }

            return null;
        }

        public override void OnReset()
        {
            // Delayed despawns of the old items must not reach items spawned after the reset.
            StopAllCoroutines();

            for (int i = ActiveItems.Count - 1; i >= 0; i--)
            {
                DespawnItem(ActiveItems[i]);
            }
        }

        protected override void OnUpdate()
        {
            // A copy, because an item may spawn or despawn items while it updates.
            foreach (MiniGamePoolObject item in ActiveItems.ToArray())
            {
                item.CustomUpdate();
            }
        }

        protected override void OnFixedUpdate()
        {
            foreach (MiniGamePoolObject item in ActiveItems.ToArray())
            {
                item.CustomFixedUpdate();
            }
        }

        public override void SetPaused(bool paused)
        {
            base.SetPaused(paused);

            for (int i = 0; i < ActiveItems.Count; i++)
            {
                ActiveItems[i].SetPaused(paused);
            }
        }

        private MiniGamePoolObject CreateItem()
        {
            MiniGamePoolObject item = Instantiate(Prefab);
            item.transform.SetParent(transform);
            item.gameObject.SetActive(false);
            item.Initialize();

            Items.Add(item);
            return item;
        }

        private IEnumerator DespawnAfterDelay(MiniGamePoolObject item, float delay)
        {
            yield return new WaitForSeconds(delay);
            DespawnItem(item);
        }
    }
}
