using UnityEngine;

/// <summary>
/// A car that speeds toward maxSpeed × fakeSlowDownCoeff at a rate that dragCoeffMultiplayer scales.
/// </summary>
public class SimpleVehicle : MonoBehaviour
{
    public bool ControlledByPlayer = false;
    public float maxSpeed = 50.0f;
    public float acceleration = 10.0f;
    // 1.0 means no slowdown; a freeze lowers it.
    public float fakeSlowDownCoeff = 1.0f;
    // 1.0 means normal acceleration; nitro raises it.
    public float dragCoeffMultiplayer = 1.0f;
    public float carSpeed = 0.0f;
    public float skidParam = 0.0f;

    void FixedUpdate()
    {
        carSpeed = Mathf.MoveTowards(carSpeed, maxSpeed * fakeSlowDownCoeff, acceleration * dragCoeffMultiplayer * Time.deltaTime);
        transform.position += transform.forward * (carSpeed * Time.deltaTime);
    }

    // Keeps the sideways slip that the wheels report.
    public void SetSkidParam(float sidewaysSlip)
    {
        skidParam = sidewaysSlip;
    }
}
