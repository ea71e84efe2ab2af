using DG.Tweening;
using UnityEngine;

/// <summary>
/// A sound that CustomAudioClip.Play started.
/// </summary>
public class AudioReference
{
    public GameObject audioObject;
    AudioSource source;

    public AudioReference(GameObject audioObject, AudioSource source)
    {
        this.audioObject = audioObject;
        this.source = source;
    }

    /// <summary>
    /// Fades the sound out over seconds, then destroys its object.
    /// </summary>
    public void Stop(float seconds)
    {
        source.DOFade(0, seconds);
        Object.Destroy(audioObject, seconds);
    }
}
