/*
 * Keeps a camera trailing a target each frame, swinging smoothly toward the target's yaw and a
 * height above it, then aiming at the player's ground position at a fixed height.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraFollow : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        this.lookAtPos = new Vector3(this.player.position.x, this.height1, this.player.position.z);
        if (!this.target)
        {
            return;
        }
        float wantedRotationAngle = this.target.eulerAngles.y;
        float wantedHeight = this.target.position.y + this.height;
        float angle = base.transform.eulerAngles.y;
        float y = base.transform.position.y;
        // Damping times deltaTime is the fraction of the gap closed per frame: with
        // rotationDamping 3 at 0.02 seconds, the yaw moves 6% toward the target's.
        angle = Mathf.LerpAngle(angle, wantedRotationAngle, this.rotationDamping * Time.deltaTime);
        y = Mathf.Lerp(y, wantedHeight, this.heightDamping * Time.deltaTime);
        Quaternion rotation = Quaternion.Euler(0f, angle, 0f);
        base.transform.position = this.target.position;
        // Places the camera distance units behind the target along the damped yaw, at the target's
        // height until y is replaced below.
        base.transform.position -= rotation * Vector3.forward * this.distance;
        Vector3 position = base.transform.position;
        position.y = y;
        base.transform.position = position;
        base.transform.LookAt(this.lookAtPos);
    }

    public Transform target;

    public float distance = 10f;

    public float height = 5f;

    public float heightDamping = 2f;

    public float rotationDamping = 3f;

    public Transform player;

    public Vector3 lookAtPos;

    /// <summary>
    /// Sets the look-at point's y, independent of the target's height.
    /// </summary>
    public float height1;
}
