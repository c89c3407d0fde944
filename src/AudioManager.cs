/*
 * Gives each configured Sound its own AudioSource on this object, then plays sounds and music by
 * exact name lookup in the sounds array. Two flags gate playback. OnEnable loads them from
 * PlayerPrefs right after Awake and before Start, so the music Start plays on its own already
 * follows the saved setting. ToggleMusic flips the music flag and stops or restarts the two named
 * tracks, but only while the MainMenuPassInfo on infoPass reports the options as closed.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;
using Random = UnityEngine.Random;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;
    public GameObject infoPass;

    bool playSounds = true;
    bool playMusic = true;

    /// <summary>
    /// Anything that calls Play on s.source needs the sources to exist, so Awake creates them
    /// before Start runs. Every Sound gets a fresh source, even when two Sounds share a clip.
    /// </summary>
    void Awake()
    {
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;

            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }
    }

    void Start()
    {
        // Both tracks start if both are present and music is on.
        Sound s = Array.Find(sounds, sound => sound.name == "MainMusic");
        Sound m = Array.Find(sounds, sound => sound.name == "MenuMusic");
        if (s != null && playMusic)
        {
            PlayMusic("MainMusic");
        }
        if (m != null && playMusic)
        {
            PlayMusic("MenuMusic");
        }
    }

    /// <summary>
    /// With sounds off it returns at once. If several Sounds share a name, Array.Find plays the
    /// first match.
    /// </summary>
    public void PlaySound(string name)
    {
        if (playSounds)
        {
            Sound s = Array.Find(sounds, sound => sound.name == name);

            if (s == null)
            {
                Debug.LogWarning("Could not play sound");
                return;
            }
            s.source.Play();
        }
    }

    public void PlayMusic(string name)
    {
        if (playMusic)
        {
            Sound s = Array.Find(sounds, sound => sound.name == name);

            if (s == null)
            {
                Debug.LogWarning("Could not play song");
                return;
            }
            s.source.Play();
        }
    }

    public void ToggleMusic()
    {
        if(infoPass.GetComponent<MainMenuPassInfo>().optionsOpened == false)
        {
            Sound s = Array.Find(sounds, sound => sound.name == "MainMusic");
            Sound m = Array.Find(sounds, sound => sound.name == "MenuMusic");
            // Turning music off stops both tracks. Turning it on calls Play on both again, so they
            // start over from the beginning.
            if (playMusic)
            {
                playMusic = false;
                if (s != null)
                {
                    s.source.Stop();
                }
                if(m != null)
                {
                    m.source.Stop();
                }
                else
                {
                    return;
                }
            }
            else
            {
                playMusic = true;
                if (s != null)
                {
                    s.source.Play();
                }
                if (m != null)
                {
                    m.source.Play();
                }
            }
        }
        
    }

    /// <summary>
    /// Settings are stored as 2 for on and 1 for off. A missing key reads as 0 and counts as on,
    /// as MainMenuPassInfo reads it.
    /// </summary>
    private void OnEnable()
    {
        // Only 1 turns music off; 2, 0 and any other value leave it on. The sounds flag below
        // follows the same rule.
        int toggleMusicPlay = PlayerPrefs.GetInt("doPlayMusic");
        if(toggleMusicPlay == 1)
        {
            playMusic = false;
        }
        else if (toggleMusicPlay == 2) 
        {
            playMusic = true;
        }
        else
        {
            playMusic = true;
        }

        int toggleSoundsPlay = PlayerPrefs.GetInt("doPlaySound");
        if (toggleSoundsPlay == 1)
        {
            playSounds = false;
        }
        else if (toggleSoundsPlay == 2)
        {
            playSounds = true;
        }
        else
        {
            playSounds = true;
        }
    }
}
