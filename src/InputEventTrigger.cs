/*
 * Routes touches each frame to tappable scene objects. InputUpdate first checks the first touch
 * against the UI layer. If that touch is on UI, the frame is skipped. Otherwise every touch is
 * projected through the 2D stage camera and then the 3D sub camera, and an object on the
 * configured layer gets ButtonDown, ButtonMove or ButtonUp by touch phase. Hitting anything else
 * ends the current drag. Init must run first because the cameras and manager are read from it. The
 * last tap positions are kept in static properties for other code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;

public class InputEventTrigger : MonoBehaviour
{
	/*
	 * public static vars and methods
	 */
	#region public static vars and methods
	/// <summary>
	/// 2Dタップ座標.
	/// </summary>
	/// <value>The tap point2 d.</value>
	public static Vector3 TapPoint2D { get; private set; }

	/// <summary>
	/// 3Dタップ座標.
	/// </summary>
	/// <value>The tap point3 d.</value>
	public static Vector3 TapPoint3D { get; private set; }

	/// <summary>
	/// UIタップ座標.
	/// </summary>
	/// <value>The tap point3 d.</value>
	public static Vector3 UITapPoint { get; private set; }
	#endregion

	/*
	 * SerializeField vars and methods
	 */
	#region SerializeField vars and methods
	[SerializeField]
	private LayerMask tap2dlayers;
	[SerializeField]
	private LayerMask tap3dlayers;
	[SerializeField]
	private GameObject tapprefab;
	#endregion

	/// <summary>
	/// Set by ButtonMove and cleared by ButtonMoved, so the end-of-drag call reaches pre_dragevent
	/// once per drag even if many later frames hit nothing.
	/// </summary>
	private bool isdrag = false;

	private BaseGameManager manager;

	/// <summary>
	/// ドラック中の対象.
	/// </summary>
	private IObjEvent pre_dragevent;

	private StageCamera camera2d;
	private SubCamera camera3d;
	private Camera ui_camera;

	/// <summary>
	/// Short lockouts that start after a Flame-type object gets a down or up. While either flag is
	/// true, both ButtonDown and ButtonUp return at once. Each flag is cleared by its own
	/// coroutine.
	/// </summary>
	private bool is2ddown = false;
	private bool is2dup = false;

	public void Init (BaseGameManager _manager)
	{
		manager = _manager;

		is2ddown = false;
		is2dup = false;

		camera2d = manager.GetCameraCon.GetStageCamera;
		camera3d = manager.GetCameraCon.GetSubCamera;
		ui_camera = manager.GetUIManager.GetUICamera.cachedCamera;
	}

	public void InputUpdate()
	{
		UpdateButton ();
	}

	/// <summary>
	/// Uses the position stored by DeviceTap2D, so before any 2D touch the effect lands at the zero
	/// vector.
	/// </summary>
	public void TapEffect()
	{
		if (tapprefab != null)
		{
			Transform tapobj = ObjectPool.GetGameObject(tapprefab).transform;
			tapobj.position = TapPoint2D;
		}
	}

	/// <summary>
	/// UIオブジェクトがタップされているかの確認.
	/// </summary>
	/// <returns><c>true</c>, if UI object was ised, <c>false</c> otherwise.</returns>
	public bool IsUIObject()
	{
		// Only the first touch is projected, because the loop breaks after one pass. With no
		// touches the method returns false before the stored point is used.
		int checklength = Input.touches.Length;
		if (checklength == 0)
			return false;

		for (int i = 0; i < checklength; i++)
		{
			Touch touch = Input.GetTouch (i);
			UITapPoint = ui_camera.ScreenToWorldPoint (touch.position);
			break;
		}

		Collider2D hitcoll2d = Physics2D.OverlapPoint (UITapPoint);
		// True only when the collider at the point is on the layer named UI. A hit on any other
		// layer lets world taps through.
		return hitcoll2d != null && LayerMask.LayerToName (hitcoll2d.gameObject.layer) == "UI";
	}

	/// <summary>
	/// コントローラーのイベントを検知.
	/// </summary>
	private void UpdateButton()
	{
		if (IsUIObject ())
			return;

		DeviceTap2D ();
		DeviceTap3D ();
	}

	/// <summary>
	/// スマホ版.
	/// </summary>
	private void DeviceTap2D()
	{
		// Skipped when the stage camera is off or the background object reports IsColl.
		if (!camera2d.IsActive || manager.GetBgObj.IsColl)
			return;

		int checklength = Input.touches.Length;
		if (Input.touches.Length == 0)
			return;

		for (int i = 0; i < checklength; i++)
		{
			Touch touch = Input.GetTouch (i);
			TapPoint2D = camera2d.ScreenToWorldPoint (touch.position);

			Collider2D coll = Physics2D.OverlapPoint (TapPoint2D);
			if (coll != null)
			{
				// Casts straight down from the tap point. The first collider the ray meets is
				// taken as the tapped object.
				RaycastHit2D hit = Physics2D.Raycast (TapPoint2D, -Vector2.up, Mathf.Infinity);
				GameObject hitobj = hit.collider.gameObject;
				// Turns the layer into a one-bit mask. The equality test passes only when
				// tap2dlayers holds exactly this layer: layer 8 gives 256, which matches a mask of
				// 256 but not 256|512.
				int checkobjlayer = 1 << hitobj.layer;

				if (checkobjlayer == tap2dlayers.value)
				{
					// Stationary and Canceled phases make no call.
					if (touch.phase == TouchPhase.Began)
					{
						ButtonDown (hit.transform);
					}
					else if (touch.phase == TouchPhase.Moved)
					{
						ButtonMove (hit.transform);
					}
					else if (touch.phase == TouchPhase.Ended)
					{
						ButtonUp (hit.transform);
					}
				}
				else
				{
					// A touch on something outside the tap layer, or on nothing, ends any drag in
					// progress.
					ButtonMoved ();
				}
			}
			else
			{
				ButtonMoved ();
			}
		}
	}

	/// <summary>
	/// スマホ版
	/// </summary>
	private void DeviceTap3D()
	{
		// Same flow as DeviceTap2D, but it uses the sub camera and a 3D physics ray from the touch
		// instead of a point test.
		if (!camera3d.IsActive || manager.GetUpScreen.IsColl)
			return;

		int checklength = Input.touches.Length;
		if (Input.touches.Length == 0)
			return;

		for (int i = 0; i < checklength; i++)
		{
			Touch touch = Input.GetTouch (i);
			TapPoint3D = camera3d.ScreenToWorldPoint (touch.position);

			Ray ray = camera3d.ScreenPointToRay (touch.position);
			RaycastHit hit;
			bool isray = Physics.Raycast (ray, out hit, Mathf.Infinity);
			if (isray)
			{
				GameObject hitobj = hit.transform.gameObject;
				int checkobjlayer = 1 << hitobj.layer;

				if (checkobjlayer == tap3dlayers.value)
				{
					if (touch.phase == TouchPhase.Began)
					{
						ButtonDown (hit.transform);
					}
					else if (touch.phase == TouchPhase.Moved)
					{
						ButtonMove (hit.transform);
					}
					else if (touch.phase == TouchPhase.Ended)
					{
						ButtonUp (hit.transform);
					}
				}
				else
				{
					ButtonMoved ();
				}
			}
			else
			{
				ButtonMoved ();
			}
		}
	}

	private void ButtonDown(Transform other)
	{
		if (is2dup || is2ddown)
			return;

		IObjEvent hitobj = other.gameObject.GetComponent<IObjEvent> ();
		if (hitobj != null)
		{
			// Only Flame objects start the lockout. Other types get ButtonDown with no delay
			// afterwards.
			if (hitobj.type == ObjType.Flame)
			{
				is2ddown = true;
			}
			hitobj.ButtonDown ();
		}

		if (is2ddown)
			StartCoroutine (IDownDetection ());
	}

	private IEnumerator IDownDetection()
	{
		// Waits ten times the current frame time. At 60 fps that is 0.0167 × 10, or about 0.17
		// seconds.
		yield return new WaitForSeconds (Time.deltaTime * 10f);
		is2ddown = false;
	}

	private void ButtonUp(Transform other)
	{
		if (is2dup || is2ddown)
			return;

		IObjEvent hitobj = other.gameObject.GetComponent<IObjEvent> ();
		if (hitobj != null)
		{
			if (hitobj.type == ObjType.Flame)
			{
				is2dup = true;
			}
			hitobj.ButtonUp ();
		}

		if (is2dup)
			StartCoroutine (IUpDetection ());
	}

	private IEnumerator IUpDetection()
	{
		yield return new WaitForSeconds (Time.deltaTime * 10f);
		is2dup = false;
	}

	private void ButtonMove(Transform other)
	{
		// When the drag moves onto a different IObjEvent, the previous one gets ButtonMoved before
		// the new one is stored, so only one object holds drag state at a time.
		IObjEvent hitobj = other.gameObject.GetComponent<IObjEvent> ();
		if (hitobj != null)
		{
			if (pre_dragevent == null)
			{
				pre_dragevent = hitobj;
			}
			else
			{
				if (pre_dragevent != hitobj)
				{
					pre_dragevent.ButtonMoved ();
					pre_dragevent = hitobj;
				}
			}

			if (!isdrag)
				isdrag = true;

			hitobj.ButtonMove ();
		}
	}

	private void ButtonMoved()
	{
		// Acts once per drag, and later misses do nothing because isdrag is already false.
		if (isdrag && pre_dragevent != null)
		{
			isdrag = false;
			pre_dragevent.ButtonMoved ();
			pre_dragevent = null;
		}
	}
}
