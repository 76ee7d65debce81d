/*
 * Coroutine that lowers an AudioSource's volume linearly to zero over FadeTime seconds, stops it,
 * then restores its starting volume.
 */
using UnityEngine;
using System.Collections;

public static class AudioFadeOut
{
    public static IEnumerator FadeOut(AudioSource audioSource, float FadeTime)
    {
        float startVolume = audioSource.volume;
        while (audioSource.volume > 0f)
        {
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;
            yield return null;
        }
        audioSource.Stop();
        audioSource.volume = startVolume;
    }
}
