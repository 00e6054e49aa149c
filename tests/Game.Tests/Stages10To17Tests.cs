/*
 * Plays stages 10 to 17 through their puzzles by tapping only, built on the same StagePlay and
 * Scenes helpers. Take reaches an object from the room in one call, and Shown reads whether a
 * background object in a view is active. Each fact checks the flags that prove a puzzle step
 * worked, with short timed waits where an animation locks taps. Each fact ends with Cleared.
 */
using UnityEngine;
using Xunit;
using static Scenes;
using static StagePlay;

/// <summary>Stages 10 to 17, each from its scene through its puzzle to the clear screen, by taps only.</summary>
public class Stages10To17Tests
{
	public Stages10To17Tests() { Scenes.Setup(); }

	/// <summary>From the room: close what is open, tap the view's object, then the close-up's object.</summary>
	static void Take(string view, string closeup, string tag)
	{
		Close();
		// The close-up name is also the tag of the background object that opens it.
		Bg(view, closeup);
		TapUp(closeup, tag);
	}

	static bool Shown(string view, string tag) { return M.GetBgObj.GetBgObjEvent(view, tag).IsActive; }

	[Fact]
	public void Stage10StickerDialsDrawerMoonKey()
	{
		Load(10);
		Take("04", "冷蔵庫", "St10ステッカー");
		Close();
		Bg("02", "状態1");
		// Tapping the view's first state with the sticker held switches it to its second state.
		Assert.True(Shown("02", "状態2"));
		Take("06", "クローゼット", "引き出し");
		TapUp("クローゼットの引き出し", "上段引き出し");
		Dials("St10テンキー", 1, 4, 5);
		Press("St10テンキー", 10);
		// After the code, waits up to 1 s for the drawer close-up to return with taps unlocked.
		Assert.True(UnityHost.StepUntil(() => M.GetUpScreen.GetUpObj("クローゼットの引き出し").IsActive && !M.GetUpScreen.IsColl, 1f));
		Assert.True(Shown("06", "状態2"));
		TapUp("クローゼットの引き出し", "上段引き出し");
		Assert.Equal("下引き出し上を引く", M.GetUpScreen.GetUpObj("クローゼットの引き出し").GetAnimator.GetState(1));
		TapUp("クローゼットの引き出し", "St10月の鍵");
		Assert.True(Held("月の鍵"));
		Cleared(10);
	}

	[Fact]
	public void Stage11CartridgePrintPhotoStandToggles()
	{
		Load(11);
		Take("02", "ゴミ箱", "俯瞰");
		TapUp("ゴミ箱の俯瞰", "カートリッジ");
		Take("07", "テーブルの俯瞰", "プリンター");
		Assert.True(M.GetUpScreen.IsColl);
		// Printing locks taps; once it ends the printer shows ink and the photo can be taken.
		Unlocked(2f);
		Assert.True(UpObj("テーブルの俯瞰", "インク有り").IsActive);
		TapUp("テーブルの俯瞰", "写真");
		Close();
		Bg("04", "写真立て");
		TapUp("写真立て", "プリント写真");
		// Putting the photo in the stand uses it up: the stand's flag is set and the photo is
		// drawn.
		Assert.False(Held("写真"));
		Assert.True(Held("写真立て") && UpObj("写真立て", "プリント写真").GetComponent<Renderer>().enabled);
		Close();
		Bg("05", "テンキー");
		Press("テンキー", 2, 4, 5);
		Assert.True(Held("正解"));
		Cleared(11);
	}

	[Fact]
	public void Stage12TabletPowerCode()
	{
		Load(12);
		Take("01", "ソファ", "タブレット");
		TapUp("タブレット", "電源");
		Assert.True(UpObj("タブレット", "見取り図").IsActive);
		Close();
		Bg("05", "テンキー");
		Press("St12テンキー", 4, 2, 3, 1, 10);
		Assert.True(Held("正解"));
		Cleared(12);
	}

	[Fact]
	public void Stage13ClothesInOrderCdPcDials()
	{
		Load(13);
		Take("06", "クローゼット", "扉");
		TapUp("クローゼットの扉", "ドレス");
		// Tapping the dress first does not free the CD; only T-shirt then dress, with a pause
		// after each animation, lets the CD be taken.
		UnityHost.StepSeconds(0.5f);
		TapUp("クローゼットの扉", "CD");
		Assert.False(Held("CD"));
		TapUp("クローゼットの扉", "Tシャツ");
		UnityHost.StepSeconds(0.3f);
		TapUp("クローゼットの扉", "ドレス");
		UnityHost.StepSeconds(0.3f);
		TapUp("クローゼットの扉", "CD");
		Assert.True(Held("CD"));
		Take("07", "テーブルの俯瞰", "PC");
		TapUp("PC", "本体");
		Assert.True(UpObj("PC", "ディスプレイ").IsActive);
		Close();
		Bg("05", "テンキー");
		Dials("テンキー", 2, 0, 1, 3);
		Press("テンキー", 10);
		Assert.True(Held("正解"));
		Cleared(13);
	}

	[Fact]
	public void Stage14BottleDriverClearBoxMoonKey()
	{
		Load(14);
		Take("07", "テーブルの俯瞰", "月の鍵");
		Assert.False(Held("月の鍵"));
		Take("03", "キッチン中央", "St14取手");
		Take("03", "キッチン右", "St14栓抜き");
		Take("04", "冷蔵庫", "St14ボトル");
		TapUp("ボトル", "ボトル");
		// Tapping the bottle gives the driver core after an animation and uses up the bottle.
		Assert.True(UnityHost.StepUntil(() => Held("ドライバーの芯") && !M.GetUpScreen.IsColl, 3f));
		Assert.False(Held("ボトル"));
		TapUp("ドライバーの芯", "芯");
		Assert.True(Held("ドライバー"));
		Take("07", "テーブルの俯瞰", "クリアボックス");
		Unlocked(3f);
		// Opening the clear box hides it, so the key under it can now be taken.
		Assert.False(Shown("07", "クリアボックス"));
		TapUp("テーブルの俯瞰", "月の鍵");
		Assert.True(Held("月の鍵"));
		Cleared(14);
	}

	[Fact]
	public void Stage15FaucetCaseFreezerIceKey()
	{
		Load(15);
		Take("06", "クローゼット", "引き出し");
		TapUp("クローゼットの引き出し", "蛇口");
		Take("03", "キッチン右", "蛇口をつける所");
		Take("04", "冷蔵庫", "空のケース");
		Take("03", "キッチン右", "蛇口");
		// Filling the case runs an animation; the wait ends once the filled case is held and taps
		// are unlocked.
		Assert.True(UnityHost.StepUntil(() => Held("水入りケース") && !M.GetUpScreen.IsColl, 3f));
		Take("04", "冷蔵庫", "水入りケース位置");
		TapUp("冷蔵庫", "冷凍庫の扉");
		Assert.True(UpObj("冷蔵庫", "氷入りケース").IsActive);
		TapUp("冷蔵庫", "氷入りケース");
		TapUp("氷入りケース", "氷");
		Assert.True(Held("氷の鍵"));
		Cleared(15);
	}

	[Fact]
	public void Stage16DishesOnMatsWrongOneComesBackThenDials()
	{
		Load(16);
		Take("03", "キッチン中央", "ハートの皿");
		Take("03", "キッチン上", "スペードの皿");
		Take("03", "キッチン左", "クローバーの皿");
		Take("03", "キッチン中央", "ダイヤの皿");
		Take("07", "テーブルの俯瞰", "テーブルセットの俯瞰");
		// A dish on the wrong mat comes back: the second tap returns the heart dish and leaves the
		// mat empty.
		TapUp("テーブルの俯瞰", "スペードのマット");
		Assert.False(Held("ハートの皿"));
		TapUp("テーブルの俯瞰", "スペードのマット");
		Assert.True(Held("ハートの皿"));
		Assert.Equal(0, UpObj("テーブルの俯瞰", "スペードのマット").CacheTransform.childCount);
		Scenes.UI.ToolBar.OnUpClose();
		Assert.True(M.GetUpScreen.GetUpObj("テーブルの俯瞰").IsActive);
		foreach (var mat in new[] { "ハート", "スペード", "クローバー" }) TapUp("テーブルの俯瞰", mat + "のマット");
		// The table set appears only after the fourth dish is placed.
		Assert.False(Shown("07", "テーブルセット"));
		TapUp("テーブルの俯瞰", "ダイヤのマット");
		Assert.True(Shown("07", "テーブルセット"));
		Close();
		Bg("05", "テンキー");
		// Key 1 is not pressed at all; keys 2, 3 and 4 are pressed 2, 3 and 1 times.
		Dials("テンキー", 0, 2, 3, 1);
		Press("テンキー", 10);
		Assert.True(Held("正解"));
		Cleared(16);
	}

	[Fact]
	public void Stage17TogglesOpenBoxesMoonKey()
	{
		Load(17);
		Take("07", "テーブルの俯瞰", "ダイス");
		Close();
		Bg("07", "テーブルの俯瞰");
		TapUp("テーブルの俯瞰", "ボードゲーム");
		Assert.True(Held("ダイス") && M.GetUpScreen.GetUpObj("ボードゲーム").IsActive);
		Take("01", "ミニテーブル", "月の鍵");
		Assert.False(Held("月の鍵"));
		TapUp("ミニテーブル", "箱");
		Unlocked(1f);
		// The box opens from these four keys alone, with no key 10.
		Press("箱", 1, 3, 5, 6);
		Assert.True(Held("正解"));
		Assert.True(UnityHost.StepUntil(() => Shown("01", "箱(鍵有り)") && !M.GetUpScreen.IsColl, 3f));
		TapUp("箱", "月の鍵");
		Assert.True(Held("月の鍵") && Shown("01", "箱(鍵無し)"));
		Cleared(17);
	}
}
