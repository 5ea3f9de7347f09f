using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Object pools, one per path. Pooled objects wait inactive under this object; a pool that
    /// runs dry grows by one object.
    /// </summary>
    [DisallowMultipleComponent]
    public class ResourceManager : MonoBehaviour
    {
        public static ResourceManager Instance;

        class Pool
        {
            public Type componentType;
            public bool makeWithoutPrefab;
            public GameObject prefab;
            public Stack<GameObject> freeObjects = new Stack<GameObject>();
        }

        Dictionary<string, Pool> poolDictionary = new Dictionary<string, Pool>();

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }

        /// <summary>
        /// Hands out an active object of the pool named path. The first request makes the pool
        /// with initialCount objects, made from the prefab at the Resources path, or, with
        /// makeWithoutPrefab, as empty objects named path; componentType (a PoolObject) is added
        /// when the prefab lacks it and its Init runs once per object.
        /// </summary>
        public GameObject GetObjectFromPool(string path, bool autoCreate, int initialCount, Type componentType, bool makeWithoutPrefab = false)
        {
            Pool pool;
            if (!poolDictionary.TryGetValue(path, out pool))
            {
                pool = new Pool();
                pool.componentType = componentType;
                pool.makeWithoutPrefab = makeWithoutPrefab;
                if (!makeWithoutPrefab)
                {
                    pool.prefab = Resources.Load<GameObject>(path);
                }
                poolDictionary.Add(path, pool);
                Inflate(path, pool, Mathf.Max(initialCount, 1));
            }

            if (pool.freeObjects.Count == 0)
            {
                Inflate(path, pool, 1);
            }
            GameObject go = pool.freeObjects.Pop();

            go.GetComponent<PoolObject>().isPooled = false;
            go.SetActive(true);
            return go;
        }

        /// <summary>
        /// Puts an object of a pool back. Objects already in their pool or from no pool are left
        /// alone.
        /// </summary>
        public void ReturnObjectToPool(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            PoolObject poolObject = go.GetComponent<PoolObject>();
            Pool pool;
            if (poolObject == null || poolObject.isPooled || !poolDictionary.TryGetValue(poolObject.poolName, out pool))
            {
                return;
            }
            poolObject.StopAllCoroutines();
            poolObject.isPooled = true;
            go.SetActive(false);
            go.transform.SetParent(transform, false);
            pool.freeObjects.Push(go);
        }

        void Inflate(string path, Pool pool, int count)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject go;
                if (pool.makeWithoutPrefab)
                {
                    go = new GameObject(path);
                    go.transform.SetParent(transform, false);
                }
                else
                {
                    go = Instantiate(pool.prefab, transform);
                }
                PoolObject poolObject = go.GetComponent(pool.componentType) as PoolObject;
                if (poolObject == null)
                {
                    poolObject = go.AddComponent(pool.componentType) as PoolObject;
                }
                poolObject.poolName = path;
                poolObject.Init();
                poolObject.isPooled = true;
                go.SetActive(false);
                pool.freeObjects.Push(go);
            }
        }
    }
}
