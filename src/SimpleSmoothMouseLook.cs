/*
 * Combines mouse-look with firing. Each frame it smooths the raw mouse delta, adds it to absolute
 * yaw and pitch, clamps them, and rebuilds the local rotation from the starting orientation.
 * Holding the left button spawns a bullet at most once every half second. On the frame a shot is
 * fired the rotation is left unchanged, but the accumulated angles still advance, so the view
 * catches up on the next frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Camera/Simple Smooth Mouse Look ")]
public class SimpleSmoothMouseLook : MonoBehaviour
{
    private Vector2 _mouseAbsolute;
    private Vector2 _smoothMouse;
    private const float FIRE_RATE = 0.5f;
    public Vector2 clampInDegrees = new Vector2(360, 180);
    public Vector2 sensitivity = new Vector2(2, 2);
    public Vector2 smoothing = new Vector2(3, 3);
    public Vector2 targetDirection;
    public Vector2 targetCharacterDirection;
    private bool canFire = true;
    public Bullet bulletPrefab;
    private bool missFrame = false;


    void Start()
    {
        targetDirection = transform.localRotation.eulerAngles;
    }

    void Update()
    {
        if (Input.GetMouseButton(0) && canFire)
        {
            bulletPrefab.Spawn(transform.position, transform.rotation);
            missFrame = true;
            canFire = false;
            StartCoroutine("enableFire");
        }
        var targetOrientation = Quaternion.Euler(targetDirection);
        var targetCharacterOrientation = Quaternion.Euler(targetCharacterDirection);

        var mouseDelta = new Vector2(Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y"));

        mouseDelta = Vector2.Scale(mouseDelta, new Vector2(sensitivity.x * smoothing.x, sensitivity.y * smoothing.y));

        // Each frame moves the smoothed value 1/smoothing of the way toward the new delta. With
        // smoothing 3, a steady scaled delta of 6 gives 2, then 3.33, and keeps approaching 6.
        _smoothMouse.x = Mathf.Lerp(_smoothMouse.x, mouseDelta.x, 1f / smoothing.x);
        _smoothMouse.y = Mathf.Lerp(_smoothMouse.y, mouseDelta.y, 1f / smoothing.y);

        _mouseAbsolute += _smoothMouse;

        // A limit of 360 or more leaves that axis unclamped. With the default y limit of 180,
        // pitch stays within ±90 degrees.
        if (clampInDegrees.x < 360)
            _mouseAbsolute.x = Mathf.Clamp(_mouseAbsolute.x, -clampInDegrees.x * 0.5f, clampInDegrees.x * 0.5f);

        if (clampInDegrees.y < 360)
            _mouseAbsolute.y = Mathf.Clamp(_mouseAbsolute.y, -clampInDegrees.y * 0.5f, clampInDegrees.y * 0.5f);

        var xRotation = Quaternion.AngleAxis(-_mouseAbsolute.y, targetOrientation * Vector3.right);

        if (missFrame == false)
        {
            transform.localRotation = xRotation;
        }

        if (missFrame == false)
        {
            transform.localRotation *= targetOrientation;
        }

        // Yaw turns about world up expressed in the transform's local space, which at this point
        // already includes the pitch.
        var yRotation = Quaternion.AngleAxis(_mouseAbsolute.x, transform.InverseTransformDirection(Vector3.up));

        if (missFrame == false)
        {
            transform.localRotation *= yRotation;
        }
        missFrame = false;
    }

    /// <summary>
    /// Re-arms firing after FIRE_RATE seconds, which limits holding the button to two shots per
    /// second.
    /// </summary>
    IEnumerator enableFire()
    {
        yield return new WaitForSeconds(FIRE_RATE);
        canFire = true;

    }

}
