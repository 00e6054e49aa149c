using UnityEngine;
using GameExtention;

/// <summary>
/// The room camera. IsActive is the camera object's own active state.
/// </summary>
public class StageCamera : BaseNonMonoObject
{
	private Camera camera;

	public StageCamera(Camera _camera)
	{
		camera = _camera;
		_cachegameobj = _camera.gameObject;
	}

	/// <summary>
	/// Whether the close-up effect is used. Held here; stage 08 turns it off to show the film over the wall view.
	/// </summary>
	public bool IsUpEffect { get; set; } = true;

	public Vector3 ScreenToWorldPoint(Vector3 position)
	{
		return camera.ScreenToWorldPoint(position);
	}
}
