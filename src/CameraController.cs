using UnityEngine;

/// <summary>
/// Camera manager: the room (2D) camera and the close-up (3D) sub camera. The sub camera's
/// home parent is this object's transform (stages hand it back there).
/// </summary>
public class CameraController : MonoBehaviour
{
	/*
	 * SerializeField vars and methods
	 */
	#region SerializeField vars and methods
	// 部屋用カメラ.
	[SerializeField]
	private Camera stagecamera;

	// アップ用カメラ.
	[SerializeField]
	private Camera subcamera;
	#endregion

	/*
	 * public vars and methods
	 */
	#region public vars and methods
	public StageCamera GetStageCamera { get; private set; }
	public SubCamera GetSubCamera { get; private set; }

	/// <summary>
	/// Initialization. The sub camera stays off until a close-up turns it on.
	/// </summary>
	public void Init()
	{
		GetStageCamera = new StageCamera(stagecamera);
		GetSubCamera = new SubCamera(subcamera);
		GetSubCamera.IsActive = false;
	}
	#endregion
}
