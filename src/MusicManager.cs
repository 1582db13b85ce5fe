/*
 * Keeps one music player across scenes: the first instance survives scene loads and any later copy
 * destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour {

    public static MusicManager instance;
    public AudioSource audioMusic;
    public List<AudioClip> clips;

    // Use this for initialization
    void Start () {

        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    public void PlayMusic(int index, bool loop = true)
    {
        // If the same clip is already set, nothing restarts and the loop flag stays as it was.
        if(audioMusic.clip != clips[index])
        {
            audioMusic.clip = clips[index];
            audioMusic.loop = loop;
            audioMusic.Play();
        }
    }

}
