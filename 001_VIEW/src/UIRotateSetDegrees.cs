/*
 * Spins the object in fixed steps, adding rotateDegStep to the local Euler angles every rotSpeed
 * seconds.
 */
using UnityEngine;

public class UIRotateSetDegrees : MonoBehaviour
{

    private float timeToRotate;
    public Vector3 rotateDegStep = new Vector3(0,0,30);
    /// <summary>
    /// Seconds between steps, not a speed; with the defaults that is 30 degrees every 0.1 s, or 300
    /// degrees per second.
    /// </summary>
    public float rotSpeed=0.1f;
    void OnEnable()
    {
        // Enabling delays the first step by one full interval.
        timeToRotate = Time.time + rotSpeed;
    }

    void Update()
    {
        if (Time.time < timeToRotate)
        { return; }
        Vector3 pRotation = transform.localEulerAngles + rotateDegStep;
        transform.localEulerAngles = pRotation;
        timeToRotate = Time.time + rotSpeed;
    }
}
