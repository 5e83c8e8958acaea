using SELNOVIA;
using UnityEngine;

/// <summary>
/// A music and a sound player, made on first use.
/// </summary>
public class AudioManager : MonoSingletions<AudioManager>
{
    private AudioSource m_Music;
    private AudioSource m_Sound;

    void Awake()
    {
        m_Music = gameObject.AddComponent<AudioSource>();
        m_Sound = gameObject.AddComponent<AudioSource>();
    }

    public void ChangeMusicVolume(float volume)
    {
        m_Music.volume = volume;
    }

    public void ChangeSoundVolume(float volume)
    {
        m_Sound.volume = volume;
    }

    /// <summary>
    /// Plays Resources AudioClip/Sound/n.
    /// </summary>
    public void PlaySound(int n)
    {
        m_Sound.clip = Resources.Load<AudioClip>("AudioClip/Sound/" + n);
        m_Sound.Play();
    }
}
