// TEMPORARY part of StageTables (merged into StageTables.cs when all parts are done).
using System.Collections.Generic;

public static partial class StageTables
{
	static void Stages18To21(Dictionary<int, string[]> all)
	{
	}
}
