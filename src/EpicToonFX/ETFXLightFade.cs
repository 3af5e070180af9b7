/*
 * Fades the Light on this object linearly to zero over life seconds, then removes the Light
 * component when killAfterLife is set. Start records the starting intensity, and Update subtracts
 * a fixed share of it each frame.
 */
using UnityEngine;

namespace EpicToonFX
{
    public class ETFXLightFade : MonoBehaviour
    {
        [Header("Seconds to dim the light")]
        public float life = 0.2f;
        public bool killAfterLife = true;
        private float initIntensity;
        private Light li;

        void Start()
        {
            if (gameObject.GetComponent<Light>())
            {
                li = gameObject.GetComponent<Light>();
                initIntensity = li.intensity;
            }
            else
            {
                print("No light object found on " + gameObject.name);
            }
        }

        void Update()
        {
            if (gameObject.GetComponent<Light>())
            {
                // Each frame removes initIntensity times the frame's share of life, so zero is
                // reached after life seconds; e.g. intensity 2, life 0.2, a 0.02 s frame removes
                // 0.2.
                li.intensity -= initIntensity * (Time.deltaTime / life);
                if (killAfterLife == true && li.intensity <= 0)
                {
                    Destroy(gameObject.GetComponent<Light>());
                }
            }
        }
    }
}
