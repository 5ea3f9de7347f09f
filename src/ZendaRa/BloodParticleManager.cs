/*
 * Component that, at Start, caches its GameObject's ParticleSystem and allocates a 200-slot
 * ParticleCollisionEvent buffer, with a public isHead flag.
 */
using UnityEngine;

namespace ZendaRa
{
    public class BloodParticleManager : MonoBehaviour {

        private ParticleSystem part;
        private ParticleCollisionEvent[] collisionEvents;

        public bool isHead;

    	// Use this for initialization
    	void Start ()
        {
            part = GetComponent<ParticleSystem> ();
            collisionEvents = new ParticleCollisionEvent[200];
        }

        void OnParticleCollision (GameObject other)
        {
        }
    }
}
