using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.Framework.Pooling
{
    /// <summary>
    /// Hands out pooled objects by tag. An object is back in the pool once it is deactivated.
    /// </summary>
    public class PoolProvider
    {
        private readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private readonly List<GameObject> _pooledObjects = new List<GameObject>();

        public PoolProvider(IEnumerable<GameObject> prefabs)
        {
            foreach (var prefab in prefabs)
            {
                _prefabs[prefab.tag] = prefab;
            }
        }

        /// <summary>
        /// Gives back an inactive pooled object of that tag, activated, or else a new copy of the
        /// tag's prefab.
        /// </summary>
        public GameObject RequestGameObject(string tag)
        {
            var pooledObject = _pooledObjects.Find(o => o.tag == tag && !o.activeSelf);
            if (pooledObject == null)
            {
                pooledObject = Object.Instantiate(_prefabs[tag]);
                _pooledObjects.Add(pooledObject);
            }

            pooledObject.SetActive(true);
            return pooledObject;
        }
    }
}
