/*
 * Receives hits on behalf of a HealthScript. OnHit applies the damage and notifies both code
 * listeners and inspector listeners. It spawns hit particles unless that hit killed, and plays the
 * hit sound at most once per hitSoundDelay seconds.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class Hurtbox : MonoBehaviour
{
    #region VARS
    public HealthScript healthRef;
    public UnityAction onHitActions;
    public UnityEvent onHitEvents;
    public GameObject hitParticles;

    public CustomAudioClip hitSFX;
    const float hitSoundDelay = 1;
    float lastHitSound;

    #endregion

    #region METHODS

    public void OnHit(Object source, int amount)
    {
        if (!this.enabled) return;

        healthRef.TakeDamage(amount);

        onHitActions?.Invoke();

        onHitEvents?.Invoke();

        if (hitParticles)
        {
            // Skipped on a killing hit, which leaves the effect to the death particles.
            if(!healthRef.Dead)
            {
                Instantiate(hitParticles, transform.position + Vector3.up * 1, Quaternion.identity);
            }
        }

        if (hitSFX)
        {
            // lastHitSound stores the next time a sound is allowed; for example, a hit at t=3
            // plays the sound and blocks it until t=4.
            if (Time.time > lastHitSound)
            {
                hitSFX.Play(transform.position);
                lastHitSound = Time.time + hitSoundDelay;
            }
            
        }
    }
    #endregion
}
