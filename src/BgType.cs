/// <summary>
/// 背景の場所. BgObjManager keys its views by these names (nameof).
/// </summary>
public enum BgType
{
	部屋,
}
