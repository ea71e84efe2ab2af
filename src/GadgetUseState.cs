/*
 * Player state for using a gadget. Enable consumes the gadget through gadgetUI, stops the player
 * and plays the throw animation. A coroutine then waits half a second and spawns the gadget prefab
 * in front of the player. ExitState returns to basicMove; it runs at once when the prefab is null,
 * or half a second after launch unless the gadget sets waitToExit, in which case this class never
 * exits on its own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GadgetUseState : PlayerMoveType
{
    /// <summary>
    /// Farthest the gadget can be spawned ahead of the player.
    /// </summary>
    public float placeDistance = 2;
    [HideInInspector]
    public GadgetUI gadgetUI;

    public override void Enable()
    {
        base.Enable();
        gadgetUI.Use();

        if (gadgetUI.gadget.prefab == null)
        {
            ExitState();
            return;
        }

        moveController.anim.SetTrigger("throw");

        moveController.anim.SetBool("isMoving", false);

        moveController.playerRigidbody.velocity = Vector3.zero;
        // Kinematic holds the player in place during the throw; Disable turns physics back on.
        moveController.playerRigidbody.isKinematic = true;

        StartCoroutine(Launch());
    }

    public override void Disable()
    {
        base.Disable();

        moveController.playerRigidbody.isKinematic = false;
    }

    IEnumerator Launch()
    {
        yield return new WaitForSeconds(0.5f);

        RaycastHit rh;
        float dist = placeDistance;
        // A mask of -1 tests every layer, and triggers are ignored so only solid geometry shortens
        // the distance.
        if (Physics.Raycast(transform.position, transform.forward, out rh, placeDistance, -1, QueryTriggerInteraction.Ignore))
        {
            // Backs off 0.5 from the hit so the gadget is not spawned inside the obstacle. For
            // example, a hit at 1.2 with placeDistance 2 gives 0.7, and a hit at 0.3 clamps to 0.
            dist = Mathf.Clamp(rh.distance-0.5f, 0, placeDistance);
        }

        GameObject obj = Instantiate(gadgetUI.gadget.prefab, transform.position + transform.forward * dist, Quaternion.identity);

        obj.GetComponent<GadgetObject>().Launch();

        if (!gadgetUI.gadget.waitToExit)
        {
            yield return new WaitForSeconds(0.5f);

            ExitState();
        }
        
    }

    public void ExitState()
    {
        moveController.SetMoveType(moveController.basicMove);
    }
}
