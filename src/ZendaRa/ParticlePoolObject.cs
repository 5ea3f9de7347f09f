/*
 * A pooled particle effect: Init caches the ParticleSystem and its main duration, then Play places
 * the effect under a parent and starts it. End stops emission after that duration and, 0.1 seconds
 * later, hands the object back to ResourceManager's pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    public class ParticlePoolObject : PoolObject
    {
        ParticleSystem particle;
        float duration;

        public override void Init ()
        {
            base.Init ();
            particle = this.gameObject.GetComponent<ParticleSystem> ();
            // Init must run before Play, otherwise particle is null.
            duration = particle.main.duration;
        }

        public void Play (Vector3 position, Color color, Transform parent = null)
        {
            transform.SetParent (parent, true);
            transform.localScale = Vector3.one;
            transform.position = position;
            particle.Play ();
            // Each Play starts its own countdown, so replaying before End finishes leaves two
            // coroutines that both stop and return the object.
            StartCoroutine (End ());
        }

        public IEnumerator End ()
        {
            yield return new WaitForSeconds (duration);
            particle.Stop ();
            yield return new WaitForSeconds (0.1f);
            ResourceManager.Instance.ReturnObjectToPool (this.gameObject);
        }
    }
}
