/*
 * Orbits this object around the target's position on the vertical axis at 20 degrees per second.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{
    public GameObject target;

    void Update()
    {
        transform.RotateAround(target.transform.position, Vector3.up, 20 * Time.deltaTime);
    }
}
