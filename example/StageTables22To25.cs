// TEMPORARY part of StageTables (merged into StageTables.cs when all parts are done).
using System.Collections.Generic;

public static partial class StageTables
{
	static void Stages22To25(Dictionary<int, string[]> all)
	{
	}
}
