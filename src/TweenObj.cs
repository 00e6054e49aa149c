using UnityEngine;

/// <summary>
/// Position and rotation tweens of an object. Wraps the TweenPosition and TweenRotation on the object (added,
/// disabled, when missing).
/// </summary>
public class TweenObj
{
	public enum Type
	{
		Position,
		Rotation,
	}

	private GameObject obj;
	private TweenPosition tweenpos;
	private TweenRotation tweenrot;
	private bool iscoll = true;

	public TweenObj(GameObject _obj)
	{
		obj = _obj;
		tweenpos = Get<TweenPosition>();
		tweenrot = Get<TweenRotation>();
	}

	/// <summary>
	/// Tappable flag. True until the stage clears it, usually once the object has moved aside; the
	/// object's collider, if it has one, follows it.
	/// </summary>
	public bool IsColl
	{
		get { return iscoll; }
		set
		{
			iscoll = value;
			Collider coll = obj.GetComponent<Collider>();
			if (coll != null) coll.enabled = value;
		}
	}

	/// <summary>
	/// Sets up the position tween: it starts from where the object is now and lasts duration seconds.
	/// </summary>
	public void InitPosition(float duration)
	{
		tweenpos.duration = duration;
		tweenpos.from = obj.transform.localPosition;
	}

	public void SetFinishEvent(Type type, EventDelegate.Callback callback)
	{
		GetTween(type).SetOnFinished(callback);
	}

	public void Play(Type type, bool isforward = true)
	{
		if (isforward) GetTween(type).PlayForward();
		else GetTween(type).PlayReverse();
	}

	private UITweener GetTween(Type type)
	{
		return type == Type.Position ? (UITweener)tweenpos : tweenrot;
	}

	private T Get<T>() where T : UITweener
	{
		T tween = obj.GetComponent<T>();
		if (tween == null)
		{
			tween = obj.AddComponent<T>();
			tween.enabled = false;
		}
		return tween;
	}
}
