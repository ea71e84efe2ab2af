/*
 * Holds the player's shared components and the single active move state. Awake initializes every
 * state, which disables each one, Start enables free movement, and SetMoveType switches states by
 * disabling the old one before enabling the next. On each physics step it polls for wall-hug
 * entry, unless a gadget is in use or the player is crouched under something.
 */
using Cinemachine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine;

public class PlayerMoveController : MonoBehaviour
{
    public Animator anim;
    public Rigidbody playerRigidbody;
    public CapsuleCollider col;

    public PlayerFreeMovement basicMove;
    public PlayerWallHugMovement wallHug;
    public PlayerMoveType lose;
    public PlayerMoveType win;
    public GadgetUseState gadgetState;

    PlayerMoveType currentMoveType;

    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one stored.
    /// </summary>
    public static PlayerMoveController Instance;

	public KeyCardUI keyUI;
	public KeycardGrabber keyGrabber;
	public List<Keycard> cards = new List<Keycard>();

    public PostProcessVolume NVG_PPV;
    public GameObject nvgObj;

    public HealthBar healthBar;

	void Awake()
    {
        Instance = this;

        basicMove.Init(this);
        wallHug.Init(this);
        lose.Init(this);
        win.Init(this);
        gadgetState.Init(this);
	}

    private void Start()
    {
        SetMoveType(basicMove);
    }

    private void FixedUpdate()
    {
        if (currentMoveType == gadgetState)
            return;

        if (currentMoveType == basicMove && basicMove.CrouchLocked())
            return;

        wallHug.WallCheck();
    }

    public void SetMoveType(PlayerMoveType next)
    {
        // Win and lose are final: once either is current, later switches are ignored.
        if (currentMoveType == win || currentMoveType == lose)
            return;
        if (currentMoveType != null)
            currentMoveType.Disable();
        currentMoveType = next;
        currentMoveType.Enable();
    }

    /// <summary>
    /// Turns the collider off for one physics step, then back on.
    /// </summary>
    public IEnumerator FlickerCollider()
    {
        col.enabled = false;
        yield return new WaitForFixedUpdate();
        col.enabled = true;
    }

    public bool IsCrouched()
    {
        return currentMoveType == basicMove && basicMove.Crouched;
    }

	public void AddKeyCard(Keycard kc)
	{
        cards.Add(kc);
		keyUI.UpdateUI();
	}

    public void EnableCardGrabber(bool val)
    {
        if (keyGrabber.enabled == val)
        {
            return;
        }
        keyGrabber.enabled = val;
    }
}
