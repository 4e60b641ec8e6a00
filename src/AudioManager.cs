using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public Sound[] sounds;

    private void Awake()
    {
        // A later copy destroys its whole object, with every other component on it, and the first
        // instance is kept.
        if (AudioManager.instance != null)
        {
            Destroy(gameObject);
            return;
        }

        AudioManager.instance = this;

        // Each sound gets its own source here, which is why Sound.source is hidden from the Inspector.
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
        }
    }

    public void Play(string name)
    {
        foreach (Sound s in sounds)
        {
            // Only the first sound with a matching name plays.
            if (s.name == name)
            {
                s.source.Play();
                return;
            }
        }

        Debug.LogWarning("Звук " + name + " не найден!");
    } //проигрывание звука
}
