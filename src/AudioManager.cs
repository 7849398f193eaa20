using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Holds the mixer and the two volumes, in decibels: 0 is full, -80 is silent.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioMixer mixer;
    public float BGMVolume;
    public float EfVolume;

    public void setBGMVolume(float volume)
    {
        BGMVolume = volume;
        mixer.SetFloat("BGMVolume", volume);
    }

    public void setEfVolume(float volume)
    {
        EfVolume = volume;
        mixer.SetFloat("EFVolume", volume);
    }
}
