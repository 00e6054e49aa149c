using UnityEngine;

/// <summary>
/// MonoBehaviour singleton base. Instance is the live instance of T, or null when none is loaded;
/// it is looked up lazily, so a subclass needs no Awake to be found.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	#region property
	/// <summary>
	/// A destroyed instance compares equal to null, so the reference never outlives its object:
	/// the next access searches the loaded scenes again (active objects only, subclasses of T
	/// included).
	/// </summary>
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}
	#endregion

	/// <summary>
	/// Called from the subclass's Awake. True when this object is (or now becomes) the instance;
	/// a duplicate destroys its own GameObject and gets false.
	/// </summary>
	protected bool CheckInstance()
	{
		if (instance == null)
		{
			instance = this as T;
		}
		if (instance == this)
		{
			return true;
		}
		Destroy(gameObject);
		return false;
	}
}
