using UnityEngine;

namespace UnityStandardAssets.Effects
{
    // This script multiplies the start speed, size and lifetime of the particle systems
    // on this object and its children.
    public class ParticleSystemMultiplier : MonoBehaviour
    {
        public float multiplier = 1;

        // Use this for initialization
        private void Start()
        {
            var systems = GetComponentsInChildren<ParticleSystem>();

            foreach (ParticleSystem system in systems)
            {
                system.startSize *= multiplier;
                system.startSpeed *= multiplier;
                // Lifetime scales by the midpoint of multiplier and 1. For example, a multiplier
                // of 3 doubles the lifetime.
                system.startLifetime *= Mathf.Lerp(multiplier, 1, 0.5f);
                // Clear and replay so particles already emitted with the old settings are
                // discarded.
                system.Clear();
                system.Play();
            }
        }
    }
}
