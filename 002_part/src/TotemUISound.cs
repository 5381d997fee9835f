using UnityEngine;

/// <summary>
/// A UI sound on a widget: plays the AudioSource of its object when sound is switched on in the
/// player's settings.
/// </summary>
public class TotemUISound : MonoBehaviour
{
    public void PlaySound()
    {
        AudioSource source = GetComponent<AudioSource>();
        if (!enabled || source == null || PlayerPreferences.Instance.OpenSound != 1)
        {
            return;
        }
        source.Play();
    }

    public void StopSound()
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source != null)
        {
            source.Stop();
        }
    }
}
