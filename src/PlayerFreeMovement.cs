/*
 * Drives the player's on-foot movement state. Update reads the crouch, sprint and gadget keys, and
 * FixedUpdate sets the rigidbody velocity from the raw axes and turns the body toward it. Crouch
 * and sprint are either held or toggled, depending on toggleCrouch and toggleRun. Crouching
 * shrinks the shared capsule collider, and standing up is refused while CrouchLocked finds
 * something overhead.
 */
using UnityEngine;

public class PlayerFreeMovement : PlayerMoveType
{
	public float crouchSpeed = 3f;
	public float walkSpeed = 6f;
	public float runSpeed = 9f;

	private Vector3 movement;
	private bool crouched;
	private bool sprint;

	public bool Crouched => crouched;

	public bool toggleCrouch;
	public bool toggleRun;

	private const float rotSpeed = 10f;

	/// <summary>
	/// In hold mode, entering this state always starts standing and walking, so a button released
	/// during another state cannot leave crouch or sprint stuck on.
	/// </summary>
	public override void Enable()
	{
		base.Enable();
		if(!toggleCrouch)
		{
			UnCrouch();
		}
		if(!toggleRun)
		{
			Walk();
		}
	}

	public override void Disable()
	{
		base.Disable();
		if (!toggleCrouch)
		{
			UnCrouch();
		}
		if (!toggleRun)
		{
			Walk();
		}
	}

	private void Update()
	{
		if (LevelManager.Instance.IsPaused)
		{
			return;
		}

		if (LevelManager.Instance.InInventory)
		{
			return;
		}

		if (toggleCrouch)
		{
			if (Input.GetKeyDown(KeyCode.Mouse1))
			{
				ToggleCrouch();
			}
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.Mouse1))
			{
				Crouch();
			}
			else if (Input.GetKeyUp(KeyCode.Mouse1))
			{
				if (!CrouchLocked())
				{
					UnCrouch();
				}
			}
		}
		if (toggleRun)
		{
			// Sprint
			if (Input.GetKeyDown(KeyCode.LeftShift))
			{
				ToggleSprint();
			}
		}
		// A left click leaves this state only when a gadget is selected; the top gadget is stored
		// on the gadget state before SetMoveType enables it.
		if (Input.GetKeyDown(KeyCode.Mouse0))
		{
			if (GagdetInventory.Instance.selectedItem.gadget == null)
				return;

			moveController.gadgetState.gadgetUI = GagdetInventory.Instance.Top();
			moveController.SetMoveType(moveController.gadgetState);
		}
	}

	private void FixedUpdate()
	{
		float flh = Input.GetAxisRaw("Horizontal");
		float flv = Input.GetAxisRaw("Vertical");

		Move(flh, flv);
		Animating(flh, flv);
		Turning();
	}

	void Move(float h, float v)
	{
		if (!toggleRun)
		{
			sprint = Input.GetKey(KeyCode.LeftShift);
		}
		// Crouch overrides sprint: being crouched with Shift held still gives crouchSpeed 3.
		float spd = sprint ? runSpeed : walkSpeed;
		if (crouched)
		{
			spd = crouchSpeed;
		}
		if (!toggleRun)
		{
			moveController.EnableCardGrabber(!sprint || crouched);
		}
		moveController.anim.SetFloat("moveSpeed", spd);

		movement.Set(h, 0f, v);
		// Normalizing keeps diagonals from being faster: input (1, 1) at walk speed becomes about
		// (4.24, 0, 4.24), not 6 on each axis.
		movement = movement.normalized * spd;
		// Vertical velocity is carried over so gravity and falling stay with the physics engine.
		movement.y = playerRigidbody.velocity.y;
		playerRigidbody.velocity = movement;
	}

	void Turning()
	{
		// plaer rotation is set based on the designated velocity NOT the animator
		Vector3 vel = playerRigidbody.velocity;
		vel.y = 0f;

		if (Mathf.Abs(vel.magnitude) > 0f)
		{
			Quaternion newRot = Quaternion.LookRotation(vel);
			// Inside FixedUpdate, Time.deltaTime is the fixed step, so with a 0.02 s step rotSpeed
			// 10 gives t = 0.2, covering 20 percent of the remaining turn each tick.
			newRot = Quaternion.Lerp(playerRigidbody.transform.rotation, newRot, rotSpeed * Time.deltaTime);

			playerRigidbody.MoveRotation(newRot);
		}
	}

	void ToggleCrouch()
	{
		if (CrouchLocked()) return;
		if (crouched)
		{
			UnCrouch();
		}
		else
		{
			Crouch();
		}
	}

	void ToggleSprint()
	{
		if (CrouchLocked()) return;
		if (sprint)
		{
			Walk();
		}
		else
		{
			Run();
		}
	}

	void Crouch()
	{
		crouched = true;
		moveController.anim.SetBool("isCrouch", crouched);
		moveController.col.height = 1.5f;
		// boost harry off the ground by its height so he doesnt fall thru it
		moveController.col.center = new Vector3(0f, moveController.col.height/2f, 0f);
		moveController.EnableCardGrabber(true);
	}

	void UnCrouch()
	{
		crouched = false;
		moveController.anim.SetBool("isCrouch", crouched);
		// Standing restores height 2 with center 1, so the capsule's bottom stays at the feet just
		// as the crouched 1.5 with center 0.75 does.
		moveController.col.height = 2f;
		moveController.col.center = new Vector3(0f, moveController.col.height/2f, 0f);
	}

	void Run()
	{
		if (crouched)
			UnCrouch();

		sprint = true;
		moveController.EnableCardGrabber(false);
	}

	void Walk()
	{
		sprint = false;
		moveController.EnableCardGrabber(true);
	}

	public bool CrouchLocked()
	{
		if (!crouched)
		{
			return false;
		}
		float dist = 2f;
		Debug.DrawLine(transform.position, transform.position + dist * Vector3.up, Color.red);
		// Casts 2 units up from the feet, ignoring triggers and the Player layer; a hit means
		// there is no room to stand, so uncrouching and sprint toggling are refused.
		bool hit = Physics.Raycast(transform.position, Vector3.up, dist, ~LayerMask.GetMask("Player"), QueryTriggerInteraction.Ignore);
		return hit;
	}
}
