/*
 * Handles sticking to walls and the camouflage available there. While another state is current,
 * the controller calls WallCheck each physics step: a short ray in the input direction that hits
 * the wall layer records the hit, works out from its normal which side the wall was approached
 * from, and switches to this state. Enable puts the player's back to the wall, moves the camera
 * and narrows the collider. FixedUpdate then keeps only movement along the wall, leaves when input
 * stops pushing into it or the wall ends, and aims an edge camera past open ends. Update and
 * SetCamo toggle camo with Space and drain or refill its energy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

public class PlayerWallHugMovement : PlayerMoveType
{
    public float raycastDist = 0.2f;
    public float speed = 6f;
    public LayerMask wall;
    public float camDistFromWall = 5f;
    public float edgeDetectionDist = 2f;
    public float wallEdgeLookOffset = 4f;

    /// <summary>
    /// Last wall hit, set by WallCheck and replaced by DismountCheck when the wall behind changes;
    /// its normal orients every later ray and the facing set in Enable.
    /// </summary>
    RaycastHit hitTarget;
    bool hit;
    Vector3 movement;
    enum EntryDirection 
    {
        UP,
        DOWN,
        LEFT,
        RIGHT
    }
    EntryDirection entryDirection;
    /// <summary>
    /// Chooses which side EdgeCheck probes first; FixedUpdate flips it whenever movement along the
    /// wall changes sign.
    /// </summary>
    bool checkRightFirst = true;

    public Transform walltarget;
    public Transform model;
    public CustomAudioClip camoSFX;
    public CinemachineVirtualCamera vCam;
    CinemachineTransposer cTrans;
    public Material playerMat;
    public float camoAlpha;
    public float camoTime = 1f;
    public float energyRechargeRate = 1f;
    bool isCamo;
    /// <summary>
    /// Camo energy in seconds, running from camoTime when full down to -1 when exhausted.
    /// </summary>
    float camoTrack;
    /// <summary>
    /// Signed speed along the wall from the last physics step, read by the camo drain and the
    /// animator.
    /// </summary>
    float wallVel;

    bool allowWallMove = true;

    public Image energyBar;
    
    public GameObject camoUI;

    public bool IsCamo => isCamo;

    Transform playerTransform => moveController.playerRigidbody.transform;

    public override void Init(PlayerMoveController pc)
    {
        //Forced these so that after playing the game and pressing Reset Button, the enviornment doesn't stay wonky
        playerMat.DOFade(1.0f, 0.0f);
        cTrans = vCam.GetCinemachineComponent<CinemachineTransposer>();
        base.Init(pc);
        // Starts with full energy; the SetCamo(false) call then only refills, clamped to camoTime,
        // and syncs the bar.
        camoTrack = camoTime;
        energyBar.fillAmount = 1f;
        SetCamo(false);
        camoUI.gameObject.SetActive(false);
    }

    public void WallCheck()
    {
        // Returns while this state is current, so the check only looks for entry from other
        // states.
        if (enabled)
            return;

        float flh = Input.GetAxis("Horizontal");
        float flv = Input.GetAxis("Vertical");

        // Entry needs input along a single axis; with both axes held, no ray is cast.
        if (flh != 0 && flv != 0)
        {
            SetCamo(false);
            return;
        }

        // Cast from one unit above the feet, in the input direction, over raycastDist, against the
        // wall layers only.
        hit = Physics.Raycast(playerTransform.position + Vector3.up, new Vector3(flh, 0f, flv), out hitTarget, raycastDist, wall, QueryTriggerInteraction.Ignore);
        Debug.DrawRay(playerTransform.position + Vector3.up, new Vector3(flh, 0f, flv), Color.red);
        if (hit)
        {
            //Used to determine which direction harry will face/look upon becoming wallhug
            if (hitTarget.normal.x > 0.1f)
                entryDirection = EntryDirection.LEFT;
            else if (hitTarget.normal.x < -0.1f)
                entryDirection = EntryDirection.RIGHT;
            else if (hitTarget.normal.z > 0.1f)
                entryDirection = EntryDirection.DOWN;
            else if (hitTarget.normal.z < -0.1f)
                entryDirection = EntryDirection.UP;
            
            // If the normal has no x or z part beyond 0.1, the previous entryDirection is kept.
            // Example: a wall whose normal points along +x, reached by pushing negative
            // Horizontal, gives LEFT.
            moveController.SetMoveType(this);
        }

        // non camo
        SetCamo(false);
    }

    public override void Enable()
    {
        // LookRotation of the normal points the body's forward away from the wall, leaving its
        // back against it.
        Quaternion rot = Quaternion.LookRotation(hitTarget.normal);
        playerRigidbody.transform.rotation = rot;

        base.Enable();

        // The camera goes camDistFromWall out on the side the player came from, one unit up; for
        // UP with the default distance the follow offset is (0, 1, -5).
        switch (entryDirection)
        {
            case EntryDirection.UP:
                cTrans.m_FollowOffset = new Vector3(0f, 1f, -camDistFromWall);
                break;
            case EntryDirection.DOWN:
                cTrans.m_FollowOffset = new Vector3(0f, 1f, camDistFromWall);
                break;
            case EntryDirection.LEFT:
                cTrans.m_FollowOffset = new Vector3(camDistFromWall, 1f, 0f);
                break;
            case EntryDirection.RIGHT:
                cTrans.m_FollowOffset = new Vector3(-camDistFromWall, 1f, 0f);
                break;
        }

        // With the flag true, a first step with positive wallVel is spent only flipping it.
        checkRightFirst = true;
        moveController.anim.SetBool("isWallhug", true);

        // The model is placed 0.2 units out from the contact point, at its current height.
        Vector3 spawn = hitTarget.point + hitTarget.normal*0.2f;
        spawn.y = model.transform.position.y;

        model.transform.position = spawn;

        moveController.col.radius = 0.25f;
        // Local -z points toward the wall because forward faces away, so the thinner capsule is
        // shifted back against it.
        moveController.col.center = new Vector3(0f, moveController.col.height/2f, -0.25f);

        SetCamo(false);
        moveController.EnableCardGrabber(true);
        camoUI.gameObject.SetActive(true);
    }

    public override void Disable()
    {
        base.Disable();
        vCam.Priority = 0;

        moveController.anim.SetBool("isWallhug", false);
        // needs to local coords cause weird junk
        model.transform.localPosition = Vector3.zero;

        moveController.col.radius = 0.5f;
        moveController.col.center = new Vector3(0f, moveController.col.height/2f, 0f);

        SetCamo(false);
        // Turned off here; the next state's Enable may turn it on again, as free movement's Walk
        // does in hold-to-run mode.
        moveController.EnableCardGrabber(false);
        camoUI.gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        float flv = Input.GetAxis("Vertical");
        float flh = Input.GetAxis("Horizontal");

        // Only input into the wall keeps the hug, and that axis is then zeroed so the other axis
        // alone moves the player. Releasing all keys or pressing away returns to free movement.
        // Example for UP: vertical 0.8 and horizontal -0.5 leave (-0.5, 0).
        switch (entryDirection)
        {
            case EntryDirection.UP:
            {
                if (flv <= 0f)
                {
                    moveController.SetMoveType(moveController.basicMove);
                    return;
                }
                else
                {
                    flv = 0f;
                }
                break;
            }
            case EntryDirection.DOWN:
            {
                if (flv >= 0f)
                {
                    moveController.SetMoveType(moveController.basicMove);
                    return;
                }
                else
                {
                    flv = 0f;
                }
                break;
            }
            case EntryDirection.LEFT:
            {
                if (flh >= 0f)
                {
                    moveController.SetMoveType(moveController.basicMove);
                    return;
                }
                else
                {
                    flh = 0f;
                }
                break;
            }
            case EntryDirection.RIGHT:
            {
                if (flh <= 0f)
                {
                    moveController.SetMoveType(moveController.basicMove);
                    return;
                }
                else
                {
                    flh = 0f;
                }
                break;
            }
        }

        wallVel = flv+flh;
        // DOWN and RIGHT face the opposite way, so their sign is flipped to keep wallVel relative
        // to the player's own facing: UP with horizontal -0.5 gives -0.5, while DOWN with vertical
        // -0.8 and horizontal 0.3 gives -0.3.
        if (entryDirection == EntryDirection.DOWN || entryDirection == EntryDirection.RIGHT)
        {
            wallVel *= -1f;
        }
    
        // Turn onto the other side of the wall if it is turned while the wall entry magnitude is 0 but the player is already moving in some direction currently
        if (wallVel < 0f && !checkRightFirst)
        {
            // Example: with the flag true, a step with wallVel 0.5 clears it and moves nothing,
            // the next step at 0.5 moves normally, and a later negative value spends one step
            // setting it again.
            checkRightFirst = true;
            flv = flh = wallVel = 0f;
        }
        else if (wallVel > 0f && checkRightFirst)
        {
            checkRightFirst = false;
            flv = flh = wallVel = 0f;
        }

        Move(flh, flv);

        // Checked after moving, so a step that carries the player past the wall's end leaves the
        // hug at once, with the edge camera dropped first.
        if (DismountCheck())
        {
            vCam.Priority = 0;
            moveController.SetMoveType(moveController.basicMove);
            return;
        }
        EdgeCheck();

        // Receives the filtered input, so the axis pressed into the wall never counts as moving.
        Animating(flh, flv);
        moveController.anim.SetFloat("wallVel", wallVel);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (isCamo == false)
            {
                // Camo starts only with energy above zero, which after exhaustion means refilling
                // up from -1.
                if ((wallVel == 0 || allowWallMove == true) && camoTrack > 0f)
                {
                    SetCamo(true);
                }
            }
            else
            {
                SetCamo(false);
            }
        }
        else
        {
            // Called every frame Space is not pressed, this ends camo once energy runs out and,
            // through SetCamo, ticks the drain or refill.
            SetCamo(isCamo && (wallVel == 0 || allowWallMove == true) && camoTrack > 0);
        }
    }

    void Move(float h, float v)
    {
        movement.Set(h, 0f, v);
        movement = movement.normalized * speed;

        movement.y = playerRigidbody.velocity.y;

        playerRigidbody.velocity = movement;
    }

    bool DismountCheck()
    {
        RaycastHit outToWall;
        // A ray from one unit up straight into the wall; a miss means the wall has ended behind
        // the player.
        if (Physics.Raycast(playerTransform.position + Vector3.up, -hitTarget.normal, out outToWall, raycastDist, wall, QueryTriggerInteraction.Ignore))
        {
            // Sliding onto a different wall object adopts its hit, so later rays use that wall's
            // normal.
            if (outToWall.collider.gameObject != hitTarget.collider.gameObject)
            {
                hitTarget = outToWall;
            }
            return false;
        }
        return true;
    }

    public bool CornerCheck(bool right)
    {
        int sign = right ? 1 : -1;
        // True when there is wall within edgeDetectionDist to that side, as at an inside corner,
        // which keeps EdgeCheck from treating it as an open edge.
        return Physics.Raycast(playerTransform.position + Vector3.up, sign * playerTransform.right, edgeDetectionDist, wall, QueryTriggerInteraction.Ignore);
    }

    void EdgeCheck()
    {
        RaycastHit outToWall;
        Vector3 dir = playerTransform.right;
        Vector3 targetOffset = Vector3.zero;

        // A side counts as open when a ray cast into the wall from edgeDetectionDist along that
        // side misses and CornerCheck finds no wall there; the side picked by checkRightFirst is
        // tried first. With the defaults, missing wall 2 units to the right moves walltarget to
        // local x 4 and raises the edge camera to priority 20.
        if (checkRightFirst)
        {
            if (Physics.Raycast(playerTransform.position + Vector3.up + (dir*edgeDetectionDist), -hitTarget.normal, out outToWall, raycastDist, wall, QueryTriggerInteraction.Ignore) == false && CornerCheck(true) == false)
            {
                switch (entryDirection)
                {
                    case EntryDirection.UP:
                        targetOffset.x = wallEdgeLookOffset;
                        break;
                    case EntryDirection.DOWN:
                        targetOffset.x = wallEdgeLookOffset;
                        break;
                    case EntryDirection.LEFT:
                        targetOffset.x = wallEdgeLookOffset;
                        break;
                    case EntryDirection.RIGHT:
                        targetOffset.x = wallEdgeLookOffset;
                        break;
                }
                walltarget.transform.localPosition = targetOffset;
                vCam.Priority = 20;
            }
            else if (Physics.Raycast(playerTransform.position + Vector3.up + (-dir * edgeDetectionDist), -hitTarget.normal, out outToWall, raycastDist, wall, QueryTriggerInteraction.Ignore) == false && CornerCheck(false) == false)
            {
                switch (entryDirection)
                {
                    case EntryDirection.UP:
                        targetOffset.x = -wallEdgeLookOffset;
                        break;
                    case EntryDirection.DOWN:
                        targetOffset.x = -wallEdgeLookOffset;
                        break;
                    case EntryDirection.LEFT:
                        targetOffset.x = -wallEdgeLookOffset;
                        break;
                    case EntryDirection.RIGHT:
                        targetOffset.x = -wallEdgeLookOffset;
                        break;
                }
                walltarget.transform.localPosition = targetOffset;
                vCam.Priority = 20;
            }
            else
            {
                // Neither side is open, so the target returns to zero and the edge camera drops
                // back.
                vCam.Priority = 0;
                walltarget.transform.localPosition = targetOffset;
            }

        }
        else
        {
            if (Physics.Raycast(playerTransform.position + Vector3.up + (-dir * edgeDetectionDist), -hitTarget.normal, out outToWall, raycastDist, wall, QueryTriggerInteraction.Ignore) == false && CornerCheck(false) == false)
            {
                switch (entryDirection)
                {
                    case EntryDirection.UP:
                        targetOffset.x = -wallEdgeLookOffset;
                        break;
                    case EntryDirection.DOWN:
                        targetOffset.x = -wallEdgeLookOffset;
                        break;
                    case EntryDirection.LEFT:
                        targetOffset.x = -wallEdgeLookOffset;
                        break;
                    case EntryDirection.RIGHT:
                        targetOffset.x = -wallEdgeLookOffset;
                        break;
                }
                walltarget.transform.localPosition = targetOffset;
                vCam.Priority = 20;
            }
            else if (Physics.Raycast(playerTransform.position + Vector3.up + (dir * edgeDetectionDist), -hitTarget.normal, out outToWall, raycastDist, wall, QueryTriggerInteraction.Ignore) == false && CornerCheck(true) == false)
            {
                switch (entryDirection)
                {
                    case EntryDirection.UP:
                        targetOffset.x = wallEdgeLookOffset;
                        break;
                    case EntryDirection.DOWN:
                        targetOffset.x = wallEdgeLookOffset;
                        break;
                    case EntryDirection.LEFT:
                        targetOffset.x = wallEdgeLookOffset;
                        break;
                    case EntryDirection.RIGHT:
                        targetOffset.x = wallEdgeLookOffset;
                        break;
                }
                walltarget.transform.localPosition = targetOffset;
                vCam.Priority = 20;
            }
            else
            {
                vCam.Priority = 0;
                walltarget.transform.localPosition = targetOffset;
            }
        }
    }

    public void SetCamo(bool value)
    {
        if (isCamo != value)
        {
            // Killing the running fade first keeps an earlier half-second tween from fighting the
            // new one.
            playerMat.DOKill();
            playerMat.DOFade(value ? camoAlpha : 1f, 0.5f);
            isCamo = value;
            if (!isCamo)
            {
                moveController.StartCoroutine(moveController.FlickerCollider());
                camoUI.gameObject.SetActive(true);
            }
            else
            {
                camoUI.gameObject.SetActive(false);
                camoSFX.Play(transform.position, -1);
            }
        }
        if (isCamo)
        {
            // Standing still drains at half rate: with camoTime 1, camo lasts 2 s when still or 1
            // s while moving.
            if (wallVel == 0)
            {
                camoTrack -= Time.deltaTime / 2f;
            }
            else
            {
                camoTrack -= Time.deltaTime;
            }

            if (camoTrack <= 0f)
            {
                // Exhaustion drops energy to -1, so at energyRechargeRate 1 it takes 1 s of refill
                // before camo can start again.
                camoTrack = -1f;
            }
        }
        else
        {
            // Refill is capped at camoTime, and the bar shows the ratio, so 0.5 of 1 s fills it
            // halfway.
            camoTrack = Mathf.Min(camoTime, (camoTrack + Time.deltaTime * energyRechargeRate));
        }

        energyBar.fillAmount = camoTrack / camoTime;
    }
}
