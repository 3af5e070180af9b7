/*
 * A pooled one-shot sound. SetObjOff copies the 3D and volume settings of a template AudioSource,
 * plays the clip and activates the object. Update deactivates it after offTime seconds.
 */
using UnityEngine;

public class AudioPlay : MonoBehaviour
{
    private AudioSource audioSource;    

    private float delay;
    private float offTime;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        delay += Time.deltaTime;

        // The timer is reset before deactivating, so a reused object starts counting from zero.
        if (delay > offTime)
        {
            delay = 0.0f;
            this.gameObject.SetActive(false);
        }
    }

    public AudioSource Audio()
    {
        return audioSource;
    }

    public void SetObjOff(AudioSource audio, AudioClip clip, float _offTime, bool soundOn = true)
    {
        audioSource.clip = clip;

        // With soundOn false, only the clip is assigned; nothing plays and the object's active
        // state is unchanged.
        if (soundOn)
        {
            audioSource.volume = audio.volume;
            audioSource.dopplerLevel = audio.dopplerLevel;
            audioSource.spread = audio.spread;
            audioSource.spatialBlend = audio.spatialBlend;
            audioSource.minDistance = audio.minDistance;
            audioSource.maxDistance = audio.maxDistance;
            audioSource.rolloffMode = audio.rolloffMode;

            offTime = _offTime;
            delay = 0.0f;
            this.gameObject.SetActive(true);
            audioSource.PlayOneShot(clip);
        }
    }

}
