/*
 * Keeps one scene-wide audio player. At Awake it turns each configured Sound entry into its own
 * AudioSource, and afterwards it plays, pauses, resumes, stops or checks those sources by the
 * entry's name. Other scripts reach it through the static instance, which stays null until this
 * Awake has run.
 */
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;
    public static AudioManager instance;

    void Awake()
    {
        // The first instance to wake keeps the slot. A later copy destroys its whole GameObject
        // and returns before adding sources, so it never duplicates the sounds.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        foreach(Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }
    }
    public void Play (string name)
    {
        // Array.Find returns the first entry with that name, so when names repeat only the first
        // one plays. An unknown name gives null, and the call does nothing.
        Sound s = Array.Find(sounds, Sound => Sound.name == name);
        if (s == null)
            return;
        s.source.Play();
    }
    public void Pause (string name)
    {
        Sound s = Array.Find(sounds, Sound => Sound.name == name);
        if (s == null)
            return;
        s.source.Pause();
    }
    public void Resume (string name)
    {
        Sound s = Array.Find(sounds, Sound => Sound.name == name);
        if (s == null)
            return;
        s.source.UnPause();
    }

    public void SetVolumeMusic (float vol)
    {
        foreach (Sound s in sounds)
        {
            // Every entry named "main" is changed, not just the first one. SetVolumeSFX does the
            // same for entries named "s".
            if (s.name == "main")
            {
                s.source.volume = vol;
            }
        }
    }

    public void SetVolumeSFX(float vol)
    {
        foreach (Sound s in sounds)
        {
            if (s.name == "s")
            {
                s.source.volume = vol;
            }
        }
    }
    public void Stop(string name)
    {
        Sound s = Array.Find(sounds, Sound => Sound.name == name);
        if (s == null)
            return;
        s.source.Stop();
    }
		public bool IsPlaying(string name)
	{
		Sound s = Array.Find(sounds, Sound => Sound.name == name);
		return s.source.isPlaying;
	}
}
