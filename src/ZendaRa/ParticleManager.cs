/*
 * Singleton component that maps each ParticleType to its ParticleObject settings from ZendaRaData
 * at Start and plays effects on request. PlayEffect either instantiates a fresh copy from
 * Resources for entries marked notDestroy, which stay in the scene, or takes an instance from the
 * ResourceManager pool that returns itself once it has played.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    [AddComponentMenu ("")]
    [DisallowMultipleComponent]
    public class ParticleManager : MonoBehaviour
    {
        public static ParticleManager Instance;

        Dictionary<ParticleType, ParticleObject> particleDictionary;

        private void Awake ()
        {
            Instance = this;
        }

        private void OnDestroy ()
        {
            Instance = null;
        }

        void Start ()
        {
            particleDictionary = new Dictionary<ParticleType, ParticleObject> ();
            ParticleObject[] particleArray = ZendaRaData.Instance.particleObjectArray;
            for (int i = 0; i < particleArray.Length; i++) {
                // Dictionary.Add throws if two entries share a particleType, so each type may
                // appear only once in the array.
                particleDictionary.Add (particleArray [i].particleType, particleArray [i]);
            }
        }

        public GameObject PlayEffect (ParticleType type, Vector3 position, Transform parent = null, int direction = 1)
        {
            GameObject effect = null;
            // An unregistered type returns null, so callers must check the result; calling before
            // Start has run fails because the dictionary is still null.
            if (!particleDictionary.ContainsKey (type))
                return effect;
            ParticleObject particle = particleDictionary [type];

            if (particle.notDestroy) { //地面上的火，不会死
                effect = Instantiate (Resources.Load<GameObject> (particle.path));
                // The world position is kept, and a null parent leaves the effect at the scene
                // root.
                effect.transform.SetParent (parent, true);
                effect.transform.localScale = Vector3.one;
                effect.transform.position = position;
                effect.GetComponent<ParticleSystem> ().Play ();
            } else {
                effect = ResourceManager.Instance.GetObjectFromPool (particle.path, true, 2, typeof(ParticlePoolObject));
                effect.GetComponent<ParticlePoolObject> ().Play (position, Color.white, parent);
            }
            if (effect != null) {
                // Overrides the unit scale set above; direction -1 mirrors the effect
                // horizontally, for example to face left.
                effect.transform.localScale = new Vector3 (direction, 1, 1);
            }
            return effect;
        }
    }
}
