using UnityEngine;


namespace UnityStandardAssets.Effects
{
    public class SmokeParticles : MonoBehaviour
    {
        public AudioClip[] extinguishSounds;        // a random clip will be selected from these on start, these are sounds that will be played to suggest extinguish sound
       
      

        private void Start()
        {
            // select a random extinguish sound and play it:
            GetComponent<AudioSource>().clip = extinguishSounds[Random.Range(0, extinguishSounds.Length)];
            GetComponent<AudioSource>().Play();
        }
    }
}
