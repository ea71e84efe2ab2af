/*
 * A remote-controlled drone gadget. Launch starts a half-second delay, then hides the model,
 * raises the virtual camera's priority, turns on the post-process volume and shows DroneUI.
 * FixedUpdate reads input, drains the battery and sets the rigidbody velocity. Update destroys the
 * drone when the battery runs out or Tab is pressed. OnDestroy undoes the camera, volume and UI
 * changes and tells the player's gadget state to exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using UnityEngine.Rendering.PostProcessing;

public class DroneCam : GadgetObject
{
    public float moveSpeed = 3;
    public float hoverSpeed = 3;
    public float rotSpeed = 3;

    Vector3 movement;
    Rigidbody rBody;

    public CinemachineVirtualCamera vCam;
    public PostProcessVolume ppv;
    public float lifeTime;
    float lifeTimeTrack;

    public GameObject model;

    const float maxHeight = 4;

    private void Awake()
    {
        rBody = GetComponent<Rigidbody>();
    }

    public override void Launch()
    {
        base.Launch();
        lifeTimeTrack = lifeTime;
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f); //Wait for delay
        model.gameObject.SetActive(false);
        vCam.Priority = 50;
        ppv.weight = 1;
        // The battery is refilled after the delay, so the time spent rising while the model was
        // visible is not charged.
        lifeTimeTrack = lifeTime;

        DroneUI.Instance.Show(true, null);
    }

    private void FixedUpdate()
    {
        float move = Input.GetAxisRaw("Vertical");
        float vert = Input.GetAxisRaw("DroneVertical");
        float rot = Input.GetAxisRaw("Horizontal");

        // While the model is still visible during the launch delay, the drone rises at half hover
        // speed whatever the input.
        if (model.activeSelf) vert = 0.5f;
        // Above maxHeight only upward input is cancelled, so the drone can still descend.
        if (transform.position.y > maxHeight && vert > 0) vert = 0;

        // The battery drains once per step, plus once more for each axis in use. For example, with
        // lifeTime 10 and only forward held it drains at double rate and lasts 5 s.
        if (move != 0) lifeTimeTrack -= Time.deltaTime;
        if (vert != 0) lifeTimeTrack -= Time.deltaTime;
        if (rot != 0) lifeTimeTrack -= Time.deltaTime;
        lifeTimeTrack -= Time.deltaTime;

        Move(move, vert, rot);

        //UI

        DroneUI.Instance.batteryBar.fillAmount = lifeTimeTrack / lifeTime;



    }

    private void Update()
    {
        // Exit checks wait until the launch delay has finished.
        if (model.activeSelf) return;

        if (lifeTimeTrack < 0 || Input.GetKeyDown(KeyCode.Tab))
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        vCam.Priority = 0;
        ppv.weight = 0;

        DroneUI.Instance.Show(false);
        PlayerMoveController.Instance.gadgetState.ExitState();
    }

    void Move(float forw, float vert, float rot)
    {
        transform.Rotate(0, rot * rotSpeed * Time.fixedDeltaTime, 0);

        movement = Vector3.zero;
        movement += transform.forward * forw * moveSpeed;
        movement += transform.up * vert * hoverSpeed;

        // Velocity is overwritten every physics step, so with no input the drone holds still
        // rather than drifting or falling.
        rBody.velocity = movement;
    }

}
