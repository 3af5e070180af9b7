/*
 * Keeps a pool of AudioPlay instances parented under this object. Start makes 150 of them, and
 * Pop_Audio hands out the first inactive one or adds one more when all are active. Awake must
 * create the list before anything pushes into it.
 */
using System.Collections.Generic;

using UnityEngine;

public class SoundPool : MonoBehaviour
{
    List<AudioPlay> audio_case = null;
    public AudioPlay obj_audio = null;

    private void Awake()
    {
        audio_case = new List<AudioPlay>();
    }

    void Start()
    {
        Audio_Create();
    }

    public void Audio_Create()
    {
        for (int i = 0; i < 150; ++i)
        {
            AudioPlay tmpObj = Instantiate(obj_audio);
            Push_Audio(tmpObj);
        }
    }

    public void Push_Audio(AudioPlay _obj)
    {
        // Inactive means free for Pop_Audio.
        _obj.gameObject.SetActive(false);
        _obj.transform.SetParent(transform);

        audio_case.Add(_obj);
    }

    public AudioPlay Pop_Audio()
    {
        AudioPlay tmpObj = null;

        for (int i = 0; i < audio_case.Count; ++i)
        {
            // Returned objects are still inactive, so the caller must activate one, or the same
            // object is handed out again.
            if (audio_case[i].gameObject.activeInHierarchy == false)
            {
                tmpObj = audio_case[i];

                return tmpObj;
            }
        }
        if (tmpObj == null)
        {
            tmpObj = Instantiate(obj_audio);
            Push_Audio(tmpObj);
        }

        return tmpObj;
    }
}
