using System;
using UnityEngine;
using Random = UnityEngine.Random;


namespace UnityStandardAssets.Effects
{
    public class FireLight : MonoBehaviour
    {
        private float m_Rnd;
        private Light m_Light;
        bool m_Burning = true;


        // Use this for initialization
        private void Start()
        {
            // Random offset into the noise field, so several fire lights flicker out of step with
            // each other.
            m_Rnd = Random.value*100;
            m_Light = GetComponent<Light>();
        }


        // Update is called once per frame
        private void Update()
        {
            if (m_Burning)
            {
                // Perlin noise stays roughly within 0 to 1, so intensity varies roughly between 0
                // and 2.
                m_Light.intensity = 2f*Mathf.PerlinNoise(m_Rnd + Time.time, m_Rnd + 1 + Time.time);
                // wobble the position of the light a bit, to make the effect a little more realistic
                float xpos = Mathf.PerlinNoise(m_Rnd + Time.time*2, m_Rnd + 1 + Time.time*2) - 0.5f;
                float ypos = Mathf.PerlinNoise(m_Rnd + 2 + Time.time*2, m_Rnd + 3 + Time.time*2) - 0.5f;
                float zpos = Mathf.PerlinNoise(m_Rnd + 4 + Time.time*2, m_Rnd + 5 + Time.time*2) - 0.5f;
                // Each axis offset is noise minus 0.5, so the light stays within about half a unit
                // of a point one unit above its parent.
                transform.localPosition = Vector3.up + new Vector3(xpos, ypos, zpos);
            }
        }


        // call this to put the fire out
        public void Extinguish()
        {
            // Clearing m_Burning stops the wobble, and disabling the light removes the glow.
            m_Burning = false;
            m_Light.enabled = false;
        }
    }
}
