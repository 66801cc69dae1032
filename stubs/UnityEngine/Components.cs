// Stand-in for the Unity engine's built-in components (audio, lights, particles, animator, sprite,
// rigidbody, colliders, materials) and its UI and event-system types. Plain state only: nothing is
// drawn, heard or simulated.
using System;

namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Material : Object { }
    public class Animator : Behaviour { }
    public class GUITexture : Behaviour { }
    public class Collider : Component { }

    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1;
    }

    public class ParticleSystem : Component
    {
        public float startSize { get; set; } = 1;
        public float startSpeed { get; set; } = 5;
        public float startLifetime { get; set; } = 5;
        public bool enableEmission { get; set; } = true;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Clear() { }
    }

    public class EllipsoidParticleEmitter : Component
    {
        public bool emit { get; set; }
    }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; }
    }

    public enum ForceMode { Impulse }

    // Not simulated: a force changes the velocity at once, as an impulse would.
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }

        /// <summary>
        /// The mode is ignored and mass never applies here, whereas in Unity an impulse changes
        /// velocity by the force divided by the mass.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic) velocity += force;
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            var away = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float falloff = explosionRadius > 0 ? Math.Max(0, 1 - Vector3.Distance(transform.position, explosionPosition) / explosionRadius) : 1;
            AddForce(away.normalized * explosionForce * falloff, ForceMode.Impulse);
        }
    }

    // Handed to OnCollisionEnter by the host or a test.
    public class Collision
    {
        public Collision(GameObject other) => gameObject = other;
        public GameObject gameObject { get; }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// This stub has no onClick event, unlike Unity's Button; the host's click table takes its
    /// place.
    /// </summary>
    public class Button : MonoBehaviour { }

    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : MonoBehaviour
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
