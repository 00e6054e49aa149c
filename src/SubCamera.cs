using UnityEngine;
using GameExtention;

/// <summary>
/// The close-up camera. Parent, LocalPosition and LocalRotation are the camera transform's; stages pose it
/// in an object's space and hand it back to the CameraController's transform.
/// </summary>
public class SubCamera : BaseNonMonoObject
{
	private Camera camera;

	public SubCamera(Camera _camera)
	{
		camera = _camera;
		_cachegameobj = _camera.gameObject;
	}

	public float FOV
	{
		get { return camera.fieldOfView; }
		set { camera.fieldOfView = value; }
	}

	public Vector3 ScreenToWorldPoint(Vector3 position)
	{
		return camera.ScreenToWorldPoint(position);
	}

	public Ray ScreenPointToRay(Vector3 position)
	{
		return camera.ScreenPointToRay(position);
	}
}
