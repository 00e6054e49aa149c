namespace UI
{
	/// <summary>
	/// Toolbar kinds. Bit flags; All is both bars.
	/// </summary>
	[System.Flags]
	public enum ToolBarType : int
	{
		Top = 1 << 0,
		Bottom = 1 << 1,
		All = Top | Bottom
	}

	/// <summary>
	/// Arrow behaviour: Normal stops at the ends, Loop wraps around.
	/// </summary>
	public enum ArrowActionType
	{
		Normal,
		Loop,
	}
}
