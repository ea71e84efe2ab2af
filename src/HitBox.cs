/*
 * Deals damage on contact. Collision and trigger callbacks look for a Hurtbox on the other object
 * and pass it to OnHit, which forwards the damage and then applies the chosen onHit reaction. The
 * reaction can destroy destroyObj, disable this component, switch off the collider for a while, or
 * deactivate the object. DestoryIn instead schedules destroyObj's removal at Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HitBox : MonoBehaviour
{
    public enum OnHitBehaviour
    {
        NONE, Destroy, Disable, Continuous, SetActive, DestoryIn
    }

    #region VARS
    public int damage;
    public OnHitBehaviour onHit;

    public float continousTime;
    public float destroyTime;
    public GameObject destroyObj;

    public Collider col;
    public bool hitHurtboxOnly;

    #endregion

    #region UNITY METHODS
    private void Awake()
    {
        if (onHit == OnHitBehaviour.DestoryIn)
        {
            Destroy(destroyObj, destroyTime);
        }
    }
    #endregion
    #region METHODS

    protected virtual void OnHit(Hurtbox hb)
    {
        // Unity still sends collision messages to disabled components, so without this check the
        // Disable reaction would not stop further hits.
        if (!this.enabled) return;

        // When hitHurtboxOnly is off, hitting plain geometry still runs the reaction; for example,
        // a Destroy projectile disappears on a wall.
        if (hitHurtboxOnly && hb == null) return;

        hb?.OnHit(this, damage);

        switch (onHit)
        {
            case OnHitBehaviour.NONE:
                break;
            case OnHitBehaviour.Destroy:
                Destroy(destroyObj);
                break;
            case OnHitBehaviour.Disable:
                this.enabled = false;
                break;
            case OnHitBehaviour.Continuous:
                // The collider goes off for continousTime and then comes back on, so a target
                // still overlapping can be hit again.
                StartCoroutine(Flicker());
                break;
            case OnHitBehaviour.SetActive:
                gameObject.SetActive(false);
                break;

        }
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        OnHit(collision.gameObject.GetComponent<Hurtbox>());
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        OnHit(other.gameObject.GetComponent<Hurtbox>());
    }

    IEnumerator Flicker()
    {
        col.enabled = false;
        yield return new WaitForSeconds(continousTime);
        col.enabled = true;
    }
    #endregion
}
