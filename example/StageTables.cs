// Host data: what each stage adds to the shared room (names only), as its scene file would hold it.
// Lines as in Scenes.Room; "clip STATE SECONDS" gives an animation state a clip whose end sends OnAnimationEvent.
using System.Collections.Generic;

public static partial class StageTables
{
	public static readonly Dictionary<int, string[]> All = Build();

	static Dictionary<int, string[]> Build()
	{
		var all = new Dictionary<int, string[]>
		{
			{ 1, new[] { "bg 01 月の鍵", "up ミニテーブル St01月の鍵 Stage.OnGetMoonKey", "item 月の鍵" } },
		};
		Stages02To09(all);
		Stages10To17(all);
		Stages18To21(all);
		Stages22To25(all);
		return all;
	}
}
