/*
 * Keeps one audio object alive across scene loads, gives each Sound an AudioSource built from its
 * settings, and plays sounds by name.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;

[System.Serializable]
public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    public static AudioManager instancia;

    void Awake()
    {
        if (instancia == null)
        {
            instancia = this;
        }
        else
        {
            // A second copy destroys itself and returns early, so the sources are built only on
            // the first instance.
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;



        }

    }

   

    public void Play(string name)
    {
        Sound s = Array.Find(sounds,sound => sound.name == name);
        s.source.Play();

    }



}
