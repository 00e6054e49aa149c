/// <summary>
/// The background locations. BgObjManager keys its views by these names (nameof).
/// </summary>
public enum BgType
{
	部屋,
}
