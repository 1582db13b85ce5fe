/*
 * Plays sound effects from a shared clip list on a fixed set of AudioSource tracks, both chosen by
 * index. It keeps a single instance that survives scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

public class SfxManager : MonoBehaviour
{
    public static SfxManager instance;
    public List<AudioSource> audioSfxTracks;
    public List<AudioClip> clips;
    // Start is called before the first frame update
    void Start()
    {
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

    /// <summary>
    /// A track restarts only when it holds a different clip or repeated is true. Asking for the
    /// clip already on the track does nothing, even if that track has stopped.
    /// </summary>
    public void PlaySfx(int indexTrack, int indexClip, bool loop = false, bool repeated = false) {
        if (audioSfxTracks[indexTrack].clip != clips[indexClip] || repeated) {
            audioSfxTracks[indexTrack].clip = clips[indexClip];
            audioSfxTracks[indexTrack].loop = loop;
            audioSfxTracks[indexTrack].Play();
        }
    }

    public void StopSfx(int indexTrack) {
        audioSfxTracks[indexTrack].Stop();
    }
}
