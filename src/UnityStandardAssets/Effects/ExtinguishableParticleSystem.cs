/*
 * Stops new emission on every ParticleSystem on this object and its children when Extinguish is
 * called; particles already alive play out.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;


namespace UnityStandardAssets.Effects
{
    public class ExtinguishableParticleSystem : MonoBehaviour
    {
        // Component that forces particle systems to extinguish/stop emitting.

        public float multiplier = 1;


        ParticleSystem[] m_Systems;


        // Use this for initialization
        void Start()
        {
            // Collected once in Start, so Extinguish needs Start to have run.
            m_Systems = GetComponentsInChildren<ParticleSystem>();
        }

        
        public void Extinguish()
        {
            foreach (var system in m_Systems)
            {
                system.enableEmission = false;
            }
        }
    }
}
