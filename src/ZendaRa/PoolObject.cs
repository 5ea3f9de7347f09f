/*
 * Carries a hidden poolName and isPooled flag, plus an empty virtual Init for subclasses to
 * override.
 */
using UnityEngine;

namespace ZendaRa {
    [DisallowMultipleComponent, AddComponentMenu ("")]
    public class PoolObject : MonoBehaviour {

        [HideInInspector]
        public string poolName;
        [HideInInspector]
        public bool isPooled;

        public virtual void Init () {

        }
    }
}
