/*
 * Inspector settings for one named clip; Range bounds volume and pitch, and source is hidden.
 */
using UnityEngine;
using UnityEngine.Audio;

//данные одного звука
[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;

    [Range(0, 1)]
    public float volume;
    [Range(0.1f, 3)]
    public float pitch;

    [HideInInspector]
    public AudioSource source;
}
