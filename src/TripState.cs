/*
 * An enemy move state for being tripped. It stops the agent and plays the trip animation, counts
 * up to StunTime, then plays the get-up animation and raises a priority-100 INFO investigation at
 * its own position.
 */
using UnityEngine;

public class TripState : EnemyMoveType
{
    float stunTrack;
    float stunTime = 3f;

    public float StunTime
    {
        get { return stunTime; }
        set { stunTime = value; }
    }

    public override void Enter()
    {
        base.Enter();

        enemyController.movement.navAgent.isStopped = true;
        // Zeroing velocity stops the enemy on the spot instead of letting it slide.
        enemyController.movement.navAgent.velocity = Vector3.zero;
        enemyController.anim.SetTrigger("trip");

        stunTrack = 0;
    }
    public override void Update()
    {
        base.Update();

        stunTrack += Time.deltaTime;

        // With the default 3 s, getting up starts on the first frame after 3 s have passed.
        if (stunTrack > stunTime) SearchArea();
    }
    public override void Exit()
    {
        base.Exit();

        enemyController.movement.navAgent.isStopped = false;
        stunTrack = 0;
    }

    void SearchArea()
    {
        enemyController.anim.SetTrigger("getup");

        Distraction d = new Distraction(100, Distraction.DistractionType.INFO, transform.position);
        // Passing leaveChase true lets this override a chase.
        enemyController.investigate.Detect(d, true);
    }
}
