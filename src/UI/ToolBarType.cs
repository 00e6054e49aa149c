namespace UI
{
	/// <summary>
	/// ツールバーの種類. Bit flags; All is both bars.
	/// </summary>
	[System.Flags]
	public enum ToolBarType : int
	{
		Top = 1 << 0,
		Bottom = 1 << 1,
		All = Top | Bottom
	}

	/// <summary>
	/// 矢印の動作: Normal stops at the ends, Loop wraps around.
	/// </summary>
	public enum ArrowActionType
	{
		Normal,
		Loop,
	}
}
