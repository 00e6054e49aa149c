// Host data: what each stage adds to the shared room (names only), as its scene file would hold it.
// Lines as in Scenes.Room; "clip STATE SECONDS" gives an animation state a clip whose end sends OnAnimationEvent.
using System.Collections.Generic;

public static partial class StageTables
{
	public static readonly Dictionary<int, string[]> All = new Dictionary<int, string[]>
	{
		{ 1, new[] { "bg 01 月の鍵", "up ミニテーブル St01月の鍵 Stage.OnGetMoonKey", "up 月の鍵" } },
	};
}
