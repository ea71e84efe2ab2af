/*
 * Thrown gadget that plays its sound one second after launch and destroys itself lifeTime seconds
 * after that. On destruction it calls Stop(1) on the sound if the sound still exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NoiseMaker : GadgetObject
{
    public CustomAudioClip sound;
    public float lifeTime;

    private AudioReference aRef;

    public override void Launch()
    {
        base.Launch();
        StartCoroutine(PlayIn(1));
    }

    void OnDestroy()
    {
        // If the gadget is destroyed before the sound starts, aRef is still null.
        if (aRef == null) return;
        if (aRef.audioObject == null) return;

        aRef.Stop(1);
    }

    IEnumerator PlayIn(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        aRef = sound.Play(transform.position);
        Destroy(gameObject, lifeTime);
    }
}
