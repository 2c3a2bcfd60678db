/*
 * Loads every asset under the Sounds resources folder into a name-keyed table at Awake. It exposes
 * itself through a static Instance, so other components can play clips by name. One-shot clips go
 * through one source and a single looping clip through another, while muting walks a separate
 * array of sources.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof (AudioSource))]
public class AudioPlayerScript : MonoBehaviour
{

    public static AudioPlayerScript Instance;

    private Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
    public AudioSource oneShotSoundsSource;
    public AudioSource loopSoundSource;
    public AudioSource[] sources;
    private bool isSoundMuted = false;

    private void Awake()
    {
        Instance = this;
        GetAllSounds();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void GetAllSounds()
    {
        foreach (var sound in Resources.LoadAll("Sounds"))
        {
            var clip = (AudioClip) sound;
            // The cast above throws if a loaded asset is not an AudioClip, and Add throws if two
            // clips in Sounds share a name.
            sounds.Add(clip.name, clip);
        }
    }

    public void PlaySound(string name)
    {
        // An unknown name throws a KeyNotFoundException, because the dictionary indexer is used
        // directly.
        oneShotSoundsSource.PlayOneShot(sounds[name]);
    }

    public void PlayLoopSound(string name)
    {
        // While a loop is playing, further requests are ignored even with a different name, until
        // StopLoopSound is called.
        if (!loopSoundSource.isPlaying)
        {
            loopSoundSource.clip = sounds[name];
            loopSoundSource.loop = true;
            loopSoundSource.Play();
        }
    }

    public void StopLoopSound()
    {
        loopSoundSource.Stop();
        loopSoundSource.loop = false;
        loopSoundSource.clip = null;
    }

    public void MuteSounds(bool flag)
    {
        // Only sources listed in this array are muted, so the two named sources are affected only
        // if they are also in it.
        foreach (AudioSource source in sources)
        {
            source.mute = flag;
        }
    }
}
