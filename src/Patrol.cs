/*
 * An enemy move state that walks a loop of waypoints. InitPath builds the waypoints at Init,
 * either from pathRoot's descendants or, with no pathRoot, from a single point at the enemy's
 * position. Enter heads for the nearest waypoint. Update advances to the next one on arrival and
 * wraps back to the first.
 */
using System.Collections.Generic;
using UnityEngine;

public class Patrol : EnemyMoveType
{
    public GameObject pathRoot;
    protected Transform[] path; //Path Points

    int index = 0;//Current Path Index

    public override void Init(EnemyController e)
    {
        base.Init(e);
        InitPath();
    }

    public virtual void InitPath()
    {
        if (pathRoot == null)
        {
            // The single new point is parented under the scene object named junk and placed where
            // the enemy stands, so a lone enemy returns to its starting spot.
            var junk = GameObject.Find("junk").transform;

            path = new Transform[1];
            path[0] = new GameObject().transform;
            path[0].SetParent(junk);
            path[0].position = transform.position;
            return;
        }

        // GetComponentsInChildren includes the root itself and all deeper descendants in hierarchy
        // order, so the root is removed and the remaining order sets the patrol order.
        List<Transform> trans = new List<Transform>(pathRoot.transform.GetComponentsInChildren<Transform>());
        trans.Remove(pathRoot.transform);
        path = trans.ToArray();

        //Restore
        enemyController.movement.navAgent.enabled = false;
        // The agent is disabled while the enemy is placed on the first point, so the agent does
        // not override the move.
        transform.position = path[0].position;
        enemyController.movement.navAgent.enabled = true;
    }

    public override void Enter()
    {
        base.Enter();

        index = 0;

        //Get path index that is closest
        float dist = Vector3.Distance(path[index].position, transform.position);
        // A linear scan for the nearest waypoint; ties keep the lower index because only a
        // strictly smaller distance replaces it.
        for (int i = 1; i < path.Length; i++)
        {
            float d = Vector3.Distance(path[i].position, transform.position);

            if (d < dist)
            {
                index = i;
                dist = d;
            }
        }

        //Set Destination
        enemyController.movement.MoveTo(path[index].position);

    }
    public override void Update()
    {
        base.Update();

        // A one-point path is walked to once by Enter, and the enemy then stays there.
        if (path.Length > 1) //Move if there is more than 1 path
        {
            if (enemyController.movement.navAgent.remainingDistance < 0.1f)
            {
                //Set Desination
                index++;
                // Wraps after the last point; with 4 points, index 3 goes to 0.
                if (index >= path.Length) index = 0;
                enemyController.movement.MoveTo(path[index].position);
            }
        }
    }
}
