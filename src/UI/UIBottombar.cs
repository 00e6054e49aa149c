using UnityEngine;
using GameExtention;

namespace UI
{
	public class UIBottombar : BaseObject
	{
		/*
	 	* public vars and methods
	 	*/
		#region public vars and methods
		public ArrowObj LeftArrow { get { return left; } }
		public ArrowObj RightArrow { get { return right; } }

		public ButtonObj UpClose { get { return upclose; } }

		public ButtonObj BgUpClose { get { return bgupclose; } }

		public UIJoyStick JoyStick { get { return joystick; } }

		/// <summary>
		/// Caches the UIAnchor on first use; both accessors assume the component exists on this
		/// object.
		/// </summary>
		public float AnchorHeight {
			get {
				if (anchor == null)
					anchor = CacheGameObject.GetComponent<UIAnchor> ();

				return anchor.pixelOffset.y;
			}
			set {
				if (anchor == null)
					anchor = CacheGameObject.GetComponent<UIAnchor> ();

				Vector2 offset = anchor.pixelOffset;
				offset.y = value;
				anchor.pixelOffset = offset;

				// Applies the new offset immediately in a single anchor pass.
				anchor.runOnlyOnce = true;
				anchor.AnchorUpdate ();
			}
		}


		public void Init()
		{
			// The bar starts hidden; the joystick is initialised and the close button turned off.
			if (IsActive)
				IsActive = false;

			this.JoyStick.Init ();
			UpClose.SetActive (false, false);
		}

		[System.Serializable]
		public class ArrowObj
		{
			/*
	 		* SerializeField vars and methods
	 		*/
			#region SerializeField vars and methods
			[SerializeField]
			private UIBasicSprite _arrow;
			#endregion

			/*
	 		* public vars and methods
	 		*/
			#region public vars and methods
			/// <summary>
			/// 目的の矢印Transform.
			/// </summary>
			/// <value>The cached transform.</value>
			public Transform CachedTransform { get { return _arrow.cachedTransform; } }

			/// <summary>
			/// 初期化.
			/// </summary>
			public void Init()
			{

			}

			/// <summary>
			/// 矢印に対する処理を変更できる.
			/// </summary>
			/// <param name="callback">Callback.</param>
			public void SetEvent(ArrowEvent callback)
			{
				// A null callback keeps the current event rather than clearing it.
				if (callback != null)
					_arrow_event = callback;
			}

			/// <summary>
			/// _arrow_event実行.
			/// </summary>
			public void EventExecute(string bgtag)
			{
				if (_arrow_event != null)
					_arrow_event (bgtag);
			}

			/// <summary>
			/// Forwards to MyExtention.SetActive with the color flag and visibility.
			/// </summary>
			public void SetActive(bool iscolor, bool value)
			{
				MyExtention.SetActive (_arrow, iscolor, value);
			}
			#endregion

			/*
	 		* protected vars and methods
	 		*/
			#region protected vars and methods
			/// <summary>
			/// 矢印に対する処理.
			/// </summary>
			private ArrowEvent _arrow_event;

			/// <summary>
			/// ArrowEvent.
			/// </summary>
			public delegate void ArrowEvent(string bgtag);
			#endregion
		}

		/// <summary>
		/// 指定した矢印の表示変更.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="isactive">If set to <c>true</c> isactive.</param>
		public void IsArrowActive(ArrowType type, bool isactive)
		{
			// 表示の切り替え.
			// 左右の判断もつける.

			if (type.HasFlag (ArrowType.Left))
			{
				// Each flag is checked separately, so All toggles both arrows.
				left.SetActive (false, isactive);
			}

			if (type.HasFlag (ArrowType.Right))
			{
				right.SetActive (false, isactive);
			}
		}

		[System.FlagsAttribute]
		public enum ArrowType : int
		{
			/// <summary>
			/// Bit flags so both arrows can be combined in one value; All is 3.
			/// </summary>
			Left = 1 << 0,
			Right = 1 << 1,
			All = Left | Right
		}
		#endregion

		/*
	 	* SerializeField vars and methods
	 	*/
		#region SerializeField vars and methods
		// 左矢印
		[SerializeField]
		private ArrowObj left;

		// 右矢印
		[SerializeField]
		private ArrowObj right;

		// JoyStickClose/Open.
		[SerializeField]
		private ButtonObj upclose;

		[SerializeField]
		private ButtonObj bgupclose;

		// JoyStick.
		[SerializeField]
		private UIJoyStick joystick;
		#endregion

		/*
	 	* protected vars and methods
	 	*/
		#region protected vars and methods
		// 自身のUIAnchor.
		private UIAnchor anchor;
		#endregion
	}
}
