/*
 * A Patrol variant that circles an object. With a pathRoot it makes four waypoints around the
 * first collider found under it, each just outside a corner of the collider's bounding box;
 * without one it uses the base path. The corners are ordered so the enemy walks around the
 * rectangle.
 */
using UnityEngine;

public class PatrolObject : Patrol
{
    public float distance = 1;
    public override void InitPath()
    {
        if (pathRoot == null)
        {
            base.InitPath();
            return;
        }

        var junk = GameObject.Find("junk").transform;
        Collider col = pathRoot.GetComponentInChildren<Collider>();

        path = new Transform[4];
        path[0] = new GameObject().transform;
        path[1] = new GameObject().transform;
        path[2] = new GameObject().transform;
        path[3] = new GameObject().transform;

        Vector3 center = col.bounds.center;
        // Height is flattened so the points sit at y 0 and the offsets stay horizontal.
        center.y = 0;
        Vector3 size = col.bounds.size;
        size.y = 0;

        path[0].SetParent(junk);
        path[1].SetParent(junk);
        path[2].SetParent(junk);
        path[3].SetParent(junk);

        // Each point is half the size out from the center to a corner, plus distance along that
        // diagonal. For a 4 by 2 box at the origin with distance 1, the corner is (-2, 0, -1), the
        // unit diagonal is (-0.894, 0, -0.447), and the point is (-2.89, 0, -1.45).
        path[0].position = center + ((new Vector3(-size.x, 0, -size.z) * 0.5f) + (new Vector3(-size.x, 0, -size.z).normalized)*distance);
        // The corners go (-x,-z), (+x,-z), (+x,+z), (-x,+z), one after another around the box.
        path[1].position = center + ((new Vector3(size.x, 0, -size.z) * 0.5f) + (new Vector3(size.x, 0, -size.z).normalized)*distance);
        path[2].position = center + ((new Vector3(size.x, 0, size.z) * 0.5f) + (new Vector3(size.x, 0, size.z).normalized)*distance);
        path[3].position = center + ((new Vector3(-size.x, 0, size.z) * 0.5f) + (new Vector3(-size.x, 0, size.z).normalized)*distance);

        //Restore
        enemyController.movement.navAgent.enabled = false;
        // As in Patrol, the enemy is placed on the first point while the agent is disabled.
        transform.position = path[0].position;

        enemyController.movement.navAgent.enabled = true;
    }
}
