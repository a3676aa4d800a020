/*
 * Makes the visible wheel follow its WheelCollider on each physics step. It copies the collider's
 * center position and combines the steer angle with an accumulated spin angle. It also passes the
 * sideways slip to the vehicle two levels up for skidding and emits slide smoke when the slip is
 * large.
 */
using UnityEngine;

public class Wheel : MonoBehaviour
{
    public WheelCollider CorrespondingCollider;
    public ParticleEmitter slideEmitter;
    public float slipSmokeThrashold = 3.0f;
    public float slipSmokeTime = 0.1f;
    private float RotationValue = 0.0f;
    private WheelHit CorrespondingGroundHit;
    private Transform CorrespondingTransform;
    private Transform thisTransform;
    private Vector3 ColliderCenterPoint = Vector3.zero;
    private SimpleVehicle vehicle = null;
    Vector3 smokeOffset = new Vector3(0.0f, 0.5f, 0.0f);

    float lastParticleEmittedTime = float.NegativeInfinity;

    void Start()
    {
        CorrespondingTransform = CorrespondingCollider.transform;
        thisTransform = transform;
        // The SimpleVehicle must sit on the grandparent transform; otherwise vehicle is null and
        // FixedUpdate throws.
        vehicle = thisTransform.parent.parent.GetComponent<SimpleVehicle>();
    }

    void FixedUpdate()
    {
        ColliderCenterPoint = CorrespondingTransform.TransformPoint(CorrespondingCollider.center);
        thisTransform.position = ColliderCenterPoint;
        thisTransform.rotation = CorrespondingTransform.rotation * Quaternion.Euler(RotationValue, CorrespondingCollider.steerAngle, 0);
        // Multiplying rpm by 6 turns revolutions per minute into degrees per second: 60 rpm adds
        // 360 degrees each second.
        RotationValue += CorrespondingCollider.rpm * 6.0f * Time.deltaTime;
        CorrespondingCollider.GetGroundHit(out CorrespondingGroundHit);
        vehicle.SetSkidParam(CorrespondingGroundHit.sidewaysSlip);

        // slipSmokeTime limits the smoke rate: at 0.1 seconds, there are at most ten bursts per
        // second.
        if (Mathf.Abs(CorrespondingGroundHit.sidewaysSlip) > slipSmokeThrashold && slideEmitter != null 
            && Time.time > lastParticleEmittedTime + slipSmokeTime)
        {
            lastParticleEmittedTime = Time.time;
            slideEmitter.Emit();
        }
    }
}
