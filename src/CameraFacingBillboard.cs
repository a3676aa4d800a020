/*
 * Turns this object every frame to face the camera that was main at start, and draws an optional
 * colored cube gizmo of gizmoScale size in the editor.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
	private Transform targetTransform;
	public float gizmoScale = 5.0f;
    public bool drawGizmo = true;
    public Color gizmoColor = Color.magenta;
	
	void Start()
	{
		targetTransform = Camera.mainCamera.transform;
	}
	
	void Update()
	{
		transform.LookAt(targetTransform, Vector3.up);
	}

    void OnDrawGizmos()
    {
        if (!drawGizmo)
            return;

        Gizmos.color = gizmoColor;
        Gizmos.DrawCube(transform.position, Vector3.one * gizmoScale);
    }
}
