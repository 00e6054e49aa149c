using UnityEngine;
using GameExtention;

namespace UI
{
	/// <summary>
	/// A button. Same API as UIBottombar.ArrowObj; sits on the button's object, whose UIWidget it
	/// uses when no widget is set.
	/// </summary>
	public class ButtonObj : BaseObject
	{
		/*
		 * SerializeField vars and methods
		 */
		#region SerializeField vars and methods
		[SerializeField]
		private UIWidget _button;
		#endregion

		/*
		 * public vars and methods
		 */
		#region public vars and methods
		public UIWidget CacheWidget
		{
			get
			{
				if (_button == null)
					_button = GetComponent<UIWidget>();
				return _button;
			}
		}

		/// <summary>
		/// Changes what the button does. A null callback keeps the current event.
		/// </summary>
		public void SetEvent(EventDelegate.Callback callback)
		{
			if (callback != null)
				_button_event = callback;
		}

		/// <summary>
		/// _button_event実行.
		/// </summary>
		public void EventExecute()
		{
			if (_button_event != null)
				_button_event();
		}

		/// <summary>
		/// Forwards to MyExtention.SetActive with the color flag and visibility.
		/// </summary>
		public void SetActive(bool iscolor, bool value)
		{
			MyExtention.SetActive(CacheWidget, iscolor, value);
		}
		#endregion

		/*
		 * protected vars and methods
		 */
		#region protected vars and methods
		private EventDelegate.Callback _button_event;
		#endregion
	}
}
