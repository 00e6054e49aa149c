using UnityEngine;
using GameExtention;

/// <summary>
/// 部屋用カメラ. IsActive is the camera object's own active state.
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
	/// アップ時の演出を使うか. Held here; stage 08 turns it off to show the film over the wall view.
	/// </summary>
	public bool IsUpEffect { get; set; } = true;

	public Vector3 ScreenToWorldPoint(Vector3 position)
	{
		return camera.ScreenToWorldPoint(position);
	}
}
