using System.Text;

/// <summary>
/// Small helpers shared by every scene.
/// </summary>
public static class PublicMethod
{
	/// <summary>
	/// Concatenates the ToString of every argument; a null argument adds nothing.
	/// e.g. StringBuild("stage", 3, ".txt") gives "stage3.txt".
	/// </summary>
	public static string StringBuild(params object[] args)
	{
		var builder = new StringBuilder();
		foreach (object arg in args)
		{
			builder.Append(arg);
		}
		return builder.ToString();
	}
}
