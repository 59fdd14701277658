/*
 * Builds one AudioSource per configured Sounds entry in Awake and plays an entry by name through
 * the shared inst.
 */
using System;
using UnityEngine;

[Serializable]
public class Sounds
{
    public string name;

    public AudioClip clip;

    [Range(0f,1f)]
    public float volume;

    [Range(.1f,3f)]
    public float pitch; // ses dosyasının hızı / kalınlığı
    public bool loop;

    [HideInInspector]
    public AudioSource source;
}
public class SoundManager:MonoBehaviour
{
    public static SoundManager inst;
    public Sounds[] sounds;

    void Awake()
    {
        inst=this;
        foreach (Sounds sound in sounds)
        {
            sound.source=gameObject.AddComponent<AudioSource>();

            sound.source.clip=sound.clip;
            sound.source.loop=sound.loop;
            // A value of 0.85 sits between fully 2D at 0 and fully 3D at 1.
            sound.source.spatialBlend=0.85f;
            sound.source.playOnAwake=false;
            sound.source.volume=sound.volume;
            sound.source.pitch=sound.pitch;
        }
    }
    public void PlayThis(string name) 
    {
        // Array.Find plays the first entry whose name matches exactly.
        Array.Find(sounds,sound=>sound.name==name).source.Play();
    }
}
