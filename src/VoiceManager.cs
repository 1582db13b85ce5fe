using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The aliens' voices: one clip for each alien value and moment.
/// </summary>
public class VoiceManager : MonoBehaviour
{
    public static VoiceManager instance;

    //Indexed by the alien's value, 0..8
    public List<AudioClip> dragVoices;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }
    }

    public void PlayVoice(AudioSource source, int value, typeVoices type)
    {
        switch (type)
        {
            case typeVoices.Drag:
                source.PlayOneShot(dragVoices[value]);
                break;
        }
    }
}
