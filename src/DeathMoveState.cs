/*
 * Player death state: turns off card grabbing, freezes the rigidbody, makes the collider a trigger
 * and plays the death animation.
 */
using UnityEngine;

public class DeathMoveState : PlayerMoveType
{
    public override void Enable()
    {
        base.Enable();
        moveController.EnableCardGrabber(false);

        moveController.playerRigidbody.isKinematic = true;
        moveController.col.isTrigger = true;

        moveController.anim.SetTrigger("death");
    }
}
