/*
 * Base for move states. Init links the controller and disables the component, so a state's Update
 * and FixedUpdate run only while SetMoveType has enabled it.
 */
using UnityEngine;

public class PlayerMoveType : MonoBehaviour
{
    [HideInInspector]
    public PlayerMoveController moveController;

    public Rigidbody playerRigidbody => moveController.playerRigidbody;

    public virtual void Init(PlayerMoveController pc)
    {
        moveController = pc;
        enabled = false;
    }
    public virtual void Enable()
    {
        enabled = true;
    }
    public virtual void Disable()
    {
        enabled = false;
    }
    public void Animating(float h, float v)
    {
        // Any nonzero axis counts as moving.
        bool walking = h != 0f || v != 0f;
        moveController.anim.SetBool("isMoving", walking);
    }
    
    public void SetActive()
    {
        moveController.SetMoveType(this);
    }
}
