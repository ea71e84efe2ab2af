/*
 * Plays the footStep clip at this object's position whenever Step is called.
 */
using UnityEngine;

public class PlaySFX : MonoBehaviour
{
    public CustomAudioClip footStep;

    public void Step()
    {
        footStep.Play(transform.position, -1);
    }
}
