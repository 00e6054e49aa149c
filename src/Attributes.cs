using UnityEngine;

/// <summary>
/// Shows a [Flags] enum in the inspector as a mask selection. No effect at run time.
/// </summary>
public class EnumFlagsAttribute : PropertyAttribute
{
}

/// <summary>
/// A range limit in the inspector. No effect at run time.
/// </summary>
public class MyRangeAttribute : PropertyAttribute
{
	public readonly float min;
	public readonly float max;

	public MyRangeAttribute(float min, float max)
	{
		this.min = min;
		this.max = max;
	}
}

/// <summary>
/// An inspector button: runs the named method (function) under the label name. No effect at run
/// time.
/// </summary>
public class ButtonAttribute : PropertyAttribute
{
	public readonly string function;
	public readonly string name;

	public ButtonAttribute(string function, string name)
	{
		this.function = function;
		this.name = name;
	}
}
