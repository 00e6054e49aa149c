// TEMPORARY part of StageTables (merged into StageTables.cs when all parts are done).
using System.Collections.Generic;

public static partial class StageTables
{
	static void Stages02To09(Dictionary<int, string[]> all)
	{
	}
}
