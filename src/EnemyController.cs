using System.Collections;
using UnityEngine;

/// <summary>
/// Owns the guard states; SetMoveType keeps exactly one of them enabled at a time. The trigger
/// collider on this object is the guard's sight.
/// </summary>
public class EnemyController : MonoBehaviour
{
    public Animator anim;
    public EnemyMovement movement;

    public EnemyMoveType normalRoutine;
    public Investigate investigate;
    public TripState tripState;
    public Chase chase;

    public GameObject confusedIcon;
    // Where the player was last seen is searched at this priority.
    public int lostSightPriority = 50;

    EnemyMoveType currentMoveType;

    public bool IsChasing => currentMoveType == chase;

    void Awake()
    {
        normalRoutine.Init(this);
        investigate.Init(this);
        tripState.Init(this);
        chase.Init(this);
    }

    private void Start()
    {
        SetMoveType(normalRoutine);
    }

    public void SetMoveType(EnemyMoveType next)
    {
        if (currentMoveType != null)
            currentMoveType.Exit();
        currentMoveType = next;
        currentMoveType.Enter();
    }

    public void Trip(float stunTime)
    {
        tripState.StunTime = stunTime;
        SetMoveType(tripState);
    }

    public IEnumerator Confused(float seconds)
    {
        confusedIcon.SetActive(true);
        yield return new WaitForSeconds(seconds);
        confusedIcon.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
        // A tripped guard sees nothing, and a camouflaged player is not seen.
        if (!other.CompareTag("Player") || currentMoveType == tripState || IsChasing) return;
        if (PlayerMoveController.Instance.wallHug.IsCamo) return;

        LevelManager.Instance.PlayerSpotted = true;
        SetMoveType(chase);
    }

    void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player") || !IsChasing) return;

        investigate.Detect(new Distraction(lostSightPriority, Distraction.DistractionType.INFO, other.transform.position), true);
    }
}
