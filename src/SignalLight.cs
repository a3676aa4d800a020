/*
 * Keeps the object turned toward the main camera and, after an initial delay, blinks the flash
 * renderer on and off every blinkPeriod seconds.
 */
using UnityEngine;
using System.Collections;

public class SignalLight : MonoBehaviour
{
    public float delay = 0.2f;
    public float blinkPeriod = 0.2f;
    private Transform targetTransform;
    public Renderer flashRenderer;

    void Start()
    {
        targetTransform = Camera.mainCamera.transform;
        StartCoroutine("Blink");
    }

    void LateUpdate()
    {
        transform.LookAt(targetTransform, Vector3.up);
    }

    IEnumerator Blink()
    {
        yield return new WaitForSeconds(delay);
        // The loop never ends on its own; it runs until the coroutine is stopped along with the
        // object.
        while (true)
        {
            flashRenderer.enabled = true;
            yield return new WaitForSeconds(blinkPeriod);
            flashRenderer.enabled = false;
            yield return new WaitForSeconds(blinkPeriod);
        }        
    }
}
