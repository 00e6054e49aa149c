using System.Collections.Generic;

/// <summary>
/// In-memory flag store for the running stage: puzzle flags and held items (under the item
/// name). BaseGameManager clears it when the stage's manager is destroyed.
/// </summary>
public static class Session
{
	static Dictionary<string, bool> booleans = new Dictionary<string, bool>();

	/// <summary>
	/// A key never set gives defaultvalue.
	/// </summary>
	public static bool GetBoolean(string key, bool defaultvalue = false)
	{
		bool value;
		return booleans.TryGetValue(key, out value) ? value : defaultvalue;
	}

	public static void SetBoolean(string key, bool value)
	{
		booleans[key] = value;
	}

	//全フラグ削除
	public static void AllDelete()
	{
		booleans.Clear();
	}
}
