/*
 * Turns the attached transform about its local Z axis each frame unless paused. It either spins
 * without end or swings back and forth between two angles. The starting angle is captured at
 * initialize and restored on reset.
 */
using UnityEngine;
using Renrebex.MiniGame;

public class ObjectRotate : MiniGameObject
{
    [SerializeField]
    private float RotateSpeed = 5f;

    [SerializeField]
    private bool EnableAngleLimit;

    [SerializeField]
    private float MinZRotation;

    [SerializeField]
    private float MaxZRotation;

    private Vector3 StartEulerAngles;
    private Vector3 LocalEulerAngles;

    protected override void OnInitialize()
    {
        StartEulerAngles = transform.localEulerAngles;
        LocalEulerAngles = transform.localEulerAngles;
    }

    public override void OnReset()
    {
        transform.localEulerAngles = StartEulerAngles;
    }

    public override void SetPaused(bool paused)
    {
        base.SetPaused(paused);
    }

    void Update()
    {
        if (Paused)
        {
            return;
        }

        // Rotate
        if (EnableAngleLimit)
        { //Limit angle range

            // PingPong sweeps from 0 up to the range and back again. With Min 10, Max 50 and speed
            // 5, the angle goes from 10 to 50 in 8 seconds and then returns. The angle is computed
            // from Time.time rather than added up, so after a pause it picks up wherever the clock
            // has moved to.
            LocalEulerAngles.z = Mathf.PingPong(Time.time * RotateSpeed, MaxZRotation - MinZRotation) + MinZRotation;
            transform.localEulerAngles = LocalEulerAngles;
        }
        else
        {
            // The free spin runs at RotateSpeed degrees per second, scaled by deltaTime.
            transform.Rotate(Vector3.forward * Time.deltaTime * RotateSpeed);
        }

    }

}
