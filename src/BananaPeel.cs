/*
 * Trips enemies that touch the peel, whether by trigger or by solid collision, and then removes
 * the peel. With range zero only the touched enemy is tripped; otherwise every enemy collider
 * inside a sphere of that radius is.
 */
using UnityEngine;

public class BananaPeel : GadgetObject
{
    public float stunTime = 6;
    public float range = 0;


    private void OnTriggerEnter(Collider other)
    {
        TrySlip(other.gameObject);
    }

    private void OnCollisionEnter(Collision collision)
    {
        TrySlip(collision.collider.gameObject);
    }

    void TrySlip(GameObject g)
    {
        if (g.tag == "Enemy")
        {
            if (range == 0)
            {
                g.GetComponentInParent<EnemyController>().Trip(stunTime);
                Destroy(gameObject);
            }
            else
            {
                // Layer mask -1 covers all layers, trigger colliders are skipped, and colliders
                // with no EnemyController above them are passed over by the null check.
                Collider[] cols = Physics.OverlapSphere(transform.position, range, -1, QueryTriggerInteraction.Ignore);
                foreach (Collider col in cols)
                {
                    col.GetComponentInParent<EnemyController>()?.Trip(stunTime);
                }

                Destroy(gameObject);
            }
        }
    }
}
