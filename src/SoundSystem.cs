/*
 * Plays music and sound effects by name from one persistent object. Awake keeps only the first
 * instance, takes two AudioSources from its children (0 for music and UI sounds, 1 for effect
 * volume) and builds name-to-clip tables from sound_Data. Effects play through pooled AudioPlay
 * objects placed in the world. A per-name timer, advanced every frame, throttles commander voices.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundSystem : SingletonOBJ<SoundSystem>
{
    public SoundData sound_Data;

    public AudioSource[] sound;
    
    Dictionary<string, AudioClip> bgmSound;

    Dictionary<string, AudioClip> efcSound;

    public SoundPool soundPool;

    public bool on;

    public bool soundOn;

    /// <summary>
    /// Seconds since each throttled voice last played; the list mirrors the keys so CoolTime can
    /// walk them by index.
    /// </summary>
    public Dictionary<string, float> soundCoolTime;
    public List<string> soundCoolTimeName;


    private void Awake()
    {
        // Destroy takes effect at the end of the frame, so a duplicate still runs the rest of
        // Awake.
        if (FindObjectsOfType<SoundSystem>().Length == 1)
            DontDestroyOnLoad(gameObject);
        else
            Destroy(this.gameObject);


        sound = new AudioSource[2];
        sound[0] = transform.GetChild(0).GetComponent<AudioSource>();
        sound[1] = transform.GetChild(1).GetComponent<AudioSource>();

        bgmSound = new Dictionary<string, AudioClip>();
        efcSound = new Dictionary<string, AudioClip>();

        for (int i = 0; i < sound_Data.back_Sound.Length; i++)
        {
            // Dictionary.Add throws on a repeated name, so each soundName in a list must be
            // unique. Lookups elsewhere throw KeyNotFoundException for an unknown name.
            bgmSound.Add(sound_Data.back_Sound[i].soundName, sound_Data.back_Sound[i].soundFile);

        }

        for (int i = 0; i < sound_Data.effect_Sound.Length; i++)
        {
            efcSound.Add(sound_Data.effect_Sound[i].soundName, sound_Data.effect_Sound[i].soundFile);

        }

        soundCoolTime = new Dictionary<string, float>();
        soundCoolTimeName = new List<string>();
        soundOn = true;
    }

    private void Update()
    {
        CoolTime();
    }

    public void SetSoundVolueme(float bgmVolume, float effectVolume)
    {

        sound[0].volume = bgmVolume;
        sound[1].volume = effectVolume;
    }


    public void PlayUISound(string soundName)
    {
        // Plays the effect-table clip through the music source without replacing the clip that
        // PlayBGMSound set.
        sound[0].PlayOneShot(efcSound[soundName], sound[0].volume);
    }

    public void PlayBGMSound(string soundName)
    {
        sound[0].clip = bgmSound[soundName];
        sound[0].Play();
    }

    public void PlayEffectSound(string soundName, Transform t)
    {

        CreateAudioClip(efcSound[soundName], t.position, t);
    }

    public void PlayCommanderVoiceSound(string soundName, Vector3 pt)
    {

        // Each voice name plays at most once per 10 seconds: it is recorded at 0 here, and
        // CoolTime removes it once its timer reaches 10.
        if (!soundCoolTime.ContainsKey(soundName))
        {
            CreateAudioClip(efcSound[soundName], pt);
            soundCoolTimeName.Add(soundName);
            soundCoolTime.Add(soundName, 0);

        }


    }

    void CoolTime()
    {
        if (soundCoolTimeName.Count > 0)
        {
            for (int i = 0; i < soundCoolTimeName.Count; i++)
            {
                soundCoolTime[soundCoolTimeName[i]] += Time.deltaTime;

                if (soundCoolTime[soundCoolTimeName[i]] >= 10.0f)
                {
                    soundCoolTime.Remove(soundCoolTimeName[i]);
                    soundCoolTimeName.Remove(soundCoolTimeName[i]);
                }
            }
        }

    }
    public float asd;
    public void PlayEffectSound(string soundName, Vector3 pt)
    {

        CreateAudioClip(efcSound[soundName], pt);

    }



    void CreateAudioClip(AudioClip clip, Vector3 pt, Transform t)
    {
        // The z position is overridden with asd.
        pt.z = asd;

        AudioPlay ap = soundPool.Pop_Audio();

        ap.transform.position = pt;
        ap.SetObjOff(sound[1], clip, clip.length, soundOn);
    }

    void CreateAudioClip(AudioClip clip, Vector3 pt)
    {
        pt.z = asd;
        AudioPlay ap = soundPool.Pop_Audio();

        ap.transform.position = pt;
        ap.SetObjOff(sound[1], clip, clip.length, soundOn);
    }

    public AudioSource GetCreateAudioClip(string soundName, Vector3 pt, Transform t)
    {
        pt.z = asd;
        AudioPlay ap = null;
        ap = soundPool.Pop_Audio();


        ap.transform.position = pt;

        ap.SetObjOff(sound[1], efcSound[soundName], efcSound[soundName].length, soundOn);

        return ap.Audio();
    }
}
