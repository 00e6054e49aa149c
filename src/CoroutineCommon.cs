using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs delayed callbacks from code that has no MonoBehaviour of its own. The coroutines run on a
/// hidden runner kept across scene loads, made on first use and again if it was destroyed.
/// </summary>
public static class CoroutineCommon
{
	static CoroutineCommonRunner runner;

	static CoroutineCommonRunner Runner
	{
		get
		{
			if (runner == null)
			{
				var obj = new GameObject("CoroutineCommon");
				UnityEngine.Object.DontDestroyOnLoad(obj);
				runner = obj.AddComponent<CoroutineCommonRunner>();
			}
			return runner;
		}
	}

	/// <summary>
	/// Starts any coroutine on the runner (SceneMerge uses it).
	/// </summary>
	public static Coroutine Run(IEnumerator routine)
	{
		return Runner.StartCoroutine(routine);
	}

	/// <summary>
	/// action runs on the next frame.
	/// </summary>
	public static Coroutine CallWaitForOneFrame(Action action)
	{
		return Run(IWaitForOneFrame(action));
	}

	/// <summary>
	/// action runs once seconds (scaled time) have passed.
	/// </summary>
	public static Coroutine CallWaitForSeconds(float seconds, Action action)
	{
		return Run(IWaitForSeconds(seconds, action));
	}

	static IEnumerator IWaitForOneFrame(Action action)
	{
		yield return null;
		if (action != null) action();
	}

	static IEnumerator IWaitForSeconds(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		if (action != null) action();
	}
}
