/*
 * On win, stops card grabbing, freezes physics, makes the collider a trigger and plays the win
 * animation.
 */
using UnityEngine;

public class WinMoveState : PlayerMoveType
{
	public override void Enable()
	{
        base.Enable();

        moveController.EnableCardGrabber(false);
		moveController.playerRigidbody.isKinematic = true;
        moveController.col.isTrigger = true;
		moveController.anim.SetTrigger("win");
	}
}
