/*
 * Keeps this camera matched to the camera on its parent object, both in play mode and, through
 * ExecuteInEditMode, in the editor. Start looks up both cameras once. Each Update copies the
 * projection mode, orthographic size, field of view and clip planes, and pins local position and
 * rotation to zero and identity, so both cameras view from the same spot.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
[ExecuteInEditMode]
public class CameraClone : MonoBehaviour 
{
	Camera masterCamera;
	Camera thisCamera;

	void Start () 
	{
		masterCamera = null;
		if (transform.parent != null)
		{
			masterCamera = transform.parent.GetComponent<Camera>();
			if (masterCamera == null)
			{
				DT.LogWarning("Not found masterCamera for '" + gameObject.name + "'");
			}
		}
		else
		{
			DT.LogWarning ("Not found parent");
		}
		thisCamera = GetComponent<Camera>();
		if (thisCamera == null)
		{
			DT.LogWarning("Not found Camera component for '" + gameObject.name + "'");
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		SyncWithMasterCamera();	
	}

	private void SyncWithMasterCamera()
	{
		// If a lookup failed in Start, every sync does nothing.
		if (thisCamera == null || masterCamera == null) 
		{
			return;
		}

		if (thisCamera.orthographic != masterCamera.orthographic)
		{
			thisCamera.orthographic = masterCamera.orthographic;
		}

		if (thisCamera.orthographicSize != masterCamera.orthographicSize)
		{
			thisCamera.orthographicSize = masterCamera.orthographicSize;
		}

		if (thisCamera.fieldOfView != masterCamera.fieldOfView)
		{
			thisCamera.fieldOfView = masterCamera.fieldOfView;
		}

		if (thisCamera.nearClipPlane != masterCamera.nearClipPlane)
		{
			thisCamera.nearClipPlane = masterCamera.nearClipPlane;
		}

		if (thisCamera.farClipPlane != masterCamera.farClipPlane)
		{
			thisCamera.farClipPlane = masterCamera.farClipPlane;
		}

		if (transform.localPosition != Vector3.zero)
		{
			transform.localPosition = Vector3.zero;
		}

		if (transform.localRotation != Quaternion.identity)
		{
			transform.localRotation = Quaternion.identity;
		}
	}
}
