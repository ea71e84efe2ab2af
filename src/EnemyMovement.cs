/*
 * Sends a guard's NavMeshAgent toward a position; Chase calls it every frame with the player's
 * position.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyMovement : MonoBehaviour
{
    public NavMeshAgent navAgent;

    public void MoveTo(Vector3 position)
    {
        navAgent.SetDestination(position);
    }
}
