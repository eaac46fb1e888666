using UnityEngine;

/// <summary>
/// Plays the game's sounds once each through the AudioSource on its object.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    private AudioSource source;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        source = GetComponent<AudioSource>();
    }

    public void PlaySound(AudioClip clip)
    {
        source.PlayOneShot(clip);
    }
}
