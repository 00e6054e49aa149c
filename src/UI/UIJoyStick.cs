using UnityEngine;
using GameExtention;

namespace UI
{
	/// <summary>
	/// A screen joystick that reports a direction with each component in the range -1 to 1 while it
	/// is touched.
	/// </summary>
	public class UIJoyStick : BaseObject
	{
		/*
	 	* public vars and methods
	 	*/
		#region public vars and methods
		public Vector2 Axis { get; private set; }

		/// <summary>
		/// JoyStickの情報.
		/// JoyStick（自身）を表示非表示にするときに使う.
		/// </summary>
		/// <value>The joy stick info.</value>
		public Transform JoyStickInfo { get { return joystick.cachedTransform; } }

		/// <summary>
		/// JoyStickBgの情報.
		/// JoyStief（背景）を表示非表示にするときに使う.
		/// </summary>
		/// <value>The joy stick bg info.</value>
		public Transform JoyStickBgInfo { get { return bgsprite.cachedTransform; } }

		/// <summary>
		/// JoyStickの情報が動くたびに呼ばれるデリゲート.
		/// </summary>
		/// <value>The joy stick event.</value>
		public JoyStickEventDelegate JoyStickEvent { get; set; }

		public void Init()
		{
			Axis = Vector2.zero;
			// Knob travel limit, e.g. a 200 px high background at 0.35 gives 70.
			maxradius = bgsprite.height * MAX_RADIUS_RATE;
			ui_camera = UICamera.mainCamera;

			isinit = true;

			if (IsActive)
				IsActive = false;
		}

		// コンポーネント無効.
		private void OnDisable()
		{
			// Resets the state so re-enabling does not resume a stale drag.
			istouch = false;
			Axis = Vector2.zero;
			JoyStickInfo.localPosition = Vector3.zero;
		}

		private void Update()
		{
			// Moves the knob only between JoyStickDown and JoyStickUp, and only after Init.
			if (istouch && isinit)
			{
				// 外円
				// 内円
				DisplayConfirmation ();
				// 移動
				Move ();
			}
		}

		/// <summary>
		/// JoyStick開始.
		/// </summary>
		public void JoyStickDown()
		{
			istouch = true;
		}

		/// <summary>
		/// JoyStick終了.
		/// </summary>
		public void JoyStickUp()
		{
			istouch = false;
			JoyStickInfo.localPosition = Vector3.zero;
		}

		public delegate void JoyStickEventDelegate(Vector2 axis);

		/*
		 * SerializeField vars and methods
		 */
		#region SerializeField vars and methods

		/// <summary>
		/// The joy stick.
		/// </summary>
		[SerializeField]
		private UIBasicSprite joystick;

		/// <summary>
		/// 外円、または背景.
		/// </summary>
		[SerializeField]
		private UIBasicSprite bgsprite;

		/// <summary>
		/// Share of the background height used as the knob radius, between 0 and 1.
		/// </summary>
		[SerializeField]
		[MyRange(0f, 1f)]
		private float MAX_RADIUS_RATE = 0.35f;
		#endregion

		/*
	 	* protected vars and methods
	 	*/
		#region protected vars and methods

		/// <summary>
		/// 最大半径.
		/// </summary>
		protected float maxradius;

		/// <summary>
		/// タッチしているか...
		/// </summary>
		protected bool istouch;

		/// <summary>
		/// システム初期化済み.
		/// </summary>
		protected bool isinit;

		/// <summary>
		/// UI用カメラ.
		/// </summary>
		protected Camera ui_camera;
		#endregion
		#endregion

		void DisplayConfirmation()
		{
		}

		/// <summary>
		/// 移動.
		/// </summary>
		void Move()
		{
			if (!bgsprite.cachedGameObject.activeSelf)
				return;

			// Uses the mouse position, which Unity also maps to the first touch on mobile.
			Vector3 jointouch = ui_camera.ScreenToWorldPoint (Input.mousePosition);
			JoyStickInfo.position = jointouch;

			// Measures distance from the knob's local origin, the background centre.
			float dis = Vector3.Distance (Vector3.zero, JoyStickInfo.localPosition);
			float radian;

			Vector3 localtouch;

			// 外円の半径を超えていた時の処理
			if (dis > maxradius)
			{
				// 向き修正
				radian = CalcRadian (Vector3.zero, JoyStickInfo.localPosition);

				// 移動
				localtouch = Vector3.zero;
				// Clamps the knob onto the circle in the same direction, e.g. a radius of 70 at 0
				// rad gives (70, 0).
				localtouch.x = maxradius * Mathf.Cos (radian);
				localtouch.y = maxradius * Mathf.Sin (radian);
				JoyStickInfo.localPosition = localtouch;
			}

			// 比率をだす
			localtouch = JoyStickInfo.localPosition;
			// Normalises by the radius, so after clamping each axis is between -1 and 1.
			localtouch.x = localtouch.x / maxradius;
			localtouch.y = localtouch.y / maxradius;

			Axis = localtouch;

			// delegateでJoyStick情報を返す
			if (JoyStickEvent != null)
			{
				// Fires every frame the knob is held, even if it has not moved.
				JoyStickEvent(Axis);
			}
		}

		/// <summary>
		/// 値.
		/// </summary>
		/// <param name="from">From.</param>
		/// <param name="to">To.</param>
		float CalcRadian (Vector3 from, Vector3 to)
		{
			float fromPosX = to.x - from.x;
			float fromPosY = to.y - from.y;

			return Mathf.Atan2(fromPosY, fromPosX);
		}
	}
}
