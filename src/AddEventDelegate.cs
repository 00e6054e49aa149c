using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Relays an animation event to callbacks added from code (the exit door's open animation end).
/// The clip's event calls OnAnimationEvent.
/// </summary>
public class AddEventDelegate : MonoBehaviour
{
	List<EventDelegate> events = new List<EventDelegate>();

	/// <summary>
	/// Adds a callback; every added callback runs on each animation event.
	/// </summary>
	public void AddEvent(EventDelegate.Callback callback)
	{
		EventDelegate.Add(events, callback);
	}

	//アニメーションイベント受け取り
	public void OnAnimationEvent()
	{
		EventDelegate.Execute(events);
	}
}
