/*
 * An enemy move state that goes to a Distraction and then searches the spot. Detect decides
 * whether a new distraction takes over, and switches the enemy into this state if it is not
 * active. Startle freezes the agent for a moment, then sends it to the distraction's position.
 * Update starts SearchRoutine once the agent arrives; the search looks around and hands control
 * back to the normal routine. The two CoroutineHolders track whether each routine is running, so
 * neither starts twice and Exit can stop both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

public class Investigate : EnemyMoveType
{
    public Distraction distraction;
    private CoroutineHolder startle = new CoroutineHolder();
    private CoroutineHolder search = new CoroutineHolder();

    public CustomAudioClip startleSFX;
    public CustomAudioClip searchSFX;

    public override void Enter()
    {
        base.Enter();

        // Entering always begins with a two-second freeze before moving toward the current
        // distraction.
        startle.StartCoroutine(Startle(2f), this);
    }

    public override void Exit()
    {
        base.Exit();

        distraction = null;
        search.StopCoroutine();
        startle.StopCoroutine();
        // A coroutine stopped midway may have left the agent stopped, so it is released here.
        enemyController.movement.navAgent.isStopped = false;

    }

    public override void Update()
    {
        // Arrival checks are skipped while startled or searching, because both of those stop the
        // agent.
        if (enemyController.movement.navAgent.isStopped) return;

        base.Update();
        // A remaining distance under 0.1 counts as arrival, and the IsRunning check keeps the
        // search from restarting every frame.
        if (enemyController.movement.navAgent.remainingDistance < 0.1f
            && !search.IsRunning)   //Start searching if you reach the destination
        {
            distraction = null;
            search.StartCoroutine(SearchRoutine(), this);
        }
    }

    public void Detect(Distraction d, bool leaveChase = false)
    {
        // Passing leaveChase true, as TripState does, lets a distraction override a chase.
        if (enemyController.IsChasing && !leaveChase) return;   //Can't switch to distract while chasing

        // A strictly higher current priority wins. With current priority 5, a new 3 is ignored,
        // while a new 5 or 7 gets through.
        if (distraction != null
            && distraction.priority > d.priority) return;   //Can't switch distractions based on priority

        search.StopCoroutine();

        // When this state is inactive, the distraction is stored and the controller is asked to
        // switch to it.
        if (!enabled)   //Set to distract if not enabled
        {
            distraction = d;
            enemyController.SetMoveType(this);
            return;
        }

        // While a startle is running the new distraction is not taken, and one equal in priority
        // to the current one does not restart the startle.
        if (!startle.IsRunning) //Start startler coroutine if not already running
            if (distraction == null || distraction.priority != d.priority)
            {
                distraction = d;
                startle.StartCoroutine(Startle(0.5f), this);
            }

    }

    IEnumerator SearchRoutine()
    {
        enemyController.movement.navAgent.isStopped = true;
        enemyController.movement.navAgent.velocity = Vector3.zero;

        searchSFX.Play(transform.position, -1f, -1);
        StartCoroutine(enemyController.Confused(2f));

        yield return new WaitForSeconds(0.5f);
        // Both turns add to the current local yaw: 23 degrees one way over 0.75 s, then 135 the
        // other way over 1 s, a net turn of 112 degrees.
        enemyController.transform.DOLocalRotate(new Vector3(0f, -23, 0), 0.75f, RotateMode.LocalAxisAdd);

        yield return new WaitForSeconds(0.75f);
        enemyController.transform.DOLocalRotate(new Vector3(0f, 135, 0), 1f, RotateMode.LocalAxisAdd);

        // The search lasts 0.5 + 0.75 + 1.5 = 2.75 s before the normal routine resumes.
        yield return new WaitForSeconds(1.5f);
        enemyController.SetMoveType(enemyController.normalRoutine);
        enemyController.movement.navAgent.isStopped = false;
    }

    IEnumerator Startle(float duration)
    {
        // Stopping the agent and zeroing its velocity halts it at once instead of letting it
        // coast.
        enemyController.movement.navAgent.isStopped = true;
        enemyController.movement.navAgent.velocity = Vector3.zero;


        //Audio
        if (distraction != null && distraction.type != Distraction.DistractionType.INFO)
            startleSFX.Play(transform.position, -1f, -1);
        // INFO distractions, like the one TripState raises, startle without the sound.
        yield return new WaitForSeconds(duration);


        //Set navagent
        enemyController.movement.MoveTo(distraction.position);
        // The agent moves again only after its new destination is set.
        enemyController.movement.navAgent.isStopped = false;
    }
}
