/*
 * Re-runs the first onPress action of the sibling UIEventTrigger every interval seconds of real
 * time while the button is held and lock_button is inactive.
 */
using UnityEngine;

public class RepeatButton : MonoBehaviour
{
	public float interval = 0.25f;
	public GameObject lock_button;

	UIEventTrigger event_action;

	bool mIsPressed = false;
	float mNextClick = 0f;

	public bool IsLockButtonActive
	{
		get
		{
			// With no lock_button assigned this returns true, so repeats only happen when one is
			// assigned and inactive.
			var active = true;
			if (lock_button != null)
			{
				active = lock_button.activeSelf;
			}
			return active;
		}
	}

	void Awake()
	{
		event_action = GetComponent<UIEventTrigger>();
	}

	void Start()
	{
	}

	void Update()
	{
		if (mIsPressed && (Time.realtimeSinceStartup > mNextClick) && !IsLockButtonActive)
		{
			mNextClick = Time.realtimeSinceStartup + interval;

			if (event_action != null)
			{
				event_action.onPress[0].Execute();
			}

		}
	}

	void OnPress( bool isPressed )
	{
		mIsPressed = isPressed;
		// Restarting the timer on press delays the first repeat by one interval, e.g. 0.25
		// seconds.
		mNextClick = Time.realtimeSinceStartup + interval;
	}

	void OnDragStart()
	{
		Debug.Log("I was drag start!");
	}

	void OnDragEnd()
	{
		Debug.Log("I was drag end!");
	}

	void OnDragOver()
	{
		Debug.Log("I was drag over!");
	}

	void OnDragOut()
	{
		Debug.Log("I was drag out!");
	}
}
