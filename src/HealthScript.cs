/*
 * Tracks hit points for an object. TakeDamage subtracts and calls Die once HP reaches zero or
 * below, and Heal adds HP up to maxHP. Die runs only once, fires onDieEvent and may destroy the
 * object, whose OnDestroy spawns death particles.
 */
using UnityEngine;
using UnityEngine.Events;

public class HealthScript : MonoBehaviour
{
    #region VARS
    public int maxHP;
    public int currentHP;
    public UnityEvent onDieEvent;

    public int deathScore;
    
    public bool destroyOnDeath = true;
    public GameObject deathParticles;

    private bool dead;

    public bool Dead { get => dead; set => dead = value; }
    #endregion
    #region METHODS
    public virtual void Awake()
    {
        // Every object starts at full health, overwriting any currentHP set in the inspector.
        currentHP = maxHP;
    }


    /// <summary>
    /// Try to take damage
    /// </summary>
    public virtual void TakeDamage(int amount)
    {
        currentHP -= amount;

        if (currentHP <= 0)
        {
            Die();
        }
    }

    public virtual void Heal(int amount)
    {
        currentHP = Mathf.Min(currentHP + amount, maxHP);
    }

    protected virtual void Die()
    {
        // Guards against repeated damage after death firing onDieEvent again or destroying the
        // object twice.
        if (dead) return;

        dead = true;

        onDieEvent?.Invoke();

        if (destroyOnDeath)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (deathParticles)
        {
            Instantiate(deathParticles, transform.position + Vector3.up * 1, Quaternion.identity);
        }
    }

    public float Ratio()
    {
        // The ratio can go negative after overkill; for example, -2 of 10 HP gives -0.2.
        return (float)currentHP / maxHP;
    }
    #endregion
}
