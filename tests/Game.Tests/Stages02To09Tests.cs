/*
 * Plays stages 2 to 9 from their scenes through each puzzle to the clear keys by calling tap
 * handlers directly. The StagePlay helpers move between room views and close-ups and read session
 * flags through Held, while TapUp comes from Scenes. Each stage checks the item and flag changes
 * along the way, then ends with Cleared, which taps the door and checks the clear and unlock keys
 * and that no exceptions were logged. The stage 9 fact opens the door itself and calls ClearKeys
 * directly.
 */
using UnityEngine;
using Xunit;
using static Scenes;
using static StagePlay;

/// <summary>Stages 02 to 09, each from its scene to the clear keys, and a wrong code on stage 04.</summary>
public class Stages02To09Tests
{
	public Stages02To09Tests()
	{
		Scenes.Setup();
	}

	/// <summary>
	/// Animator on the exit door in view 05; its state is null while the door has not moved.
	/// </summary>
	static Animator DoorAnim { get { return M.GetBgObj.GetBgObjEvent("05", "脱出ドア").GetComponent<Animator>(); } }

	[Fact]
	public void Stage02KnifeCutsTheKeyEgg()
	{
		Load(2);
		Bg("07", "ナイフ");
		TapUp("テーブルの俯瞰", "ナイフ");
		Close();
		Bg("03", "鍵入り卵");
		TapUp("キッチン中央", "鍵入りの卵");
		Assert.True(M.GetUpScreen.GetUpObj("鍵入り卵").IsActive);
		// The first tap on the egg uses the knife, and the knife stays held; the second tap gives
		// the key.
		TapUp("鍵入り卵", "卵");
		Assert.True(Held("鍵入り卵にナイフ") && Held("ナイフ"));
		TapUp("鍵入り卵", "卵");
		Assert.Equal(new[] { "ナイフ", "月の鍵" }, M.GetItem.GetItemNames);
		Cleared(2);
	}

	[Fact]
	public void Stage03WrenchFreesTheManDollAndSixTurnsEachOpenTheBox()
	{
		Load(3);
		Bg("06", "クローゼット");
		TapUp("クローゼット", "引き出し");
		TapUp("クローゼットの引き出し", "レンチ");
		Close();
		Bg("01", "ミニテーブル");
		TapUp("ミニテーブル", "人形の箱");
		TapUp("人形の箱", "月の鍵");
		// The key cannot be taken while the box is still closed.
		Assert.False(Held("月の鍵"));
		TapUp("人形の箱", "男の人形");
		// Using the wrench locks taps during its animation; afterwards the bolt is gone and the
		// wrench is used up.
		Assert.True(M.GetUpScreen.IsColl);
		Unlocked();
		Assert.False(UpObj("人形の箱", "ボルト").IsActive || Held("レンチ"));
		// Six taps on one doll, then six on the other; only then is 正解 set and the open box shown.
		for (int i = 0; i < 12; i++) TapUp("人形の箱", i < 6 ? "女の人形" : "男の人形");
		Assert.True(Held("正解"));
		Assert.True(M.GetBgObj.GetBgObjEvent("01", "扉が開いた箱").IsActive);
		Unlocked();
		TapUp("人形の箱", "月の鍵");
		Assert.True(Held("月の鍵"));
		Cleared(3);
	}

	[Fact]
	public void Stage04NipperCutsTheWireAndTheCaseCodeOpens()
	{
		Load(4);
		Bg("01", "ソファ");
		TapUp("ソファ", "St04ニッパー");
		Close();
		Bg("03", "キッチン右");
		TapUp("キッチン右", "下右の扉");
		// Before the wire is cut, tapping the lower right door leaves animator layer 4 without a
		// state.
		Assert.Null(M.GetUpScreen.GetUpObj("キッチン右").GetAnimator.GetState(4));
		TapUp("キッチン右", "St04ワイヤー");
		Unlocked();
		Assert.False(UpObj("キッチン右", "St04ワイヤー").IsActive || M.GetBgObj.GetBgObjEvent("03", "ワイヤー").IsActive);
		TapUp("キッチン右", "下右の扉");
		Assert.Equal("右下の扉開ける", M.GetUpScreen.GetUpObj("キッチン右").GetAnimator.GetState(4));
		TapUp("キッチン右", "St04コンタクトケース");
		TapUp("コンタクトケース", "左");
		Assert.Equal("左開ける", M.GetUpScreen.GetUpObj("コンタクトケース").GetAnimator.GetState(0));
		Close();
		Bg("05", "テンキー");
		// Key 10 ends each entry.
		Press("St04テンキー", 1, 2, 1, 1, 2, 2, 10);
		Assert.True(Held("正解") && UpObj("St04テンキー", "テンキーの光(緑)").IsActive);
		Unlocked();
		Cleared(4);
	}

	[Fact]
	public void Stage04DoorBeforeTheCodeAndShortOrWrongCodesOpenNothing()
	{
		Load(4);
		Bg("05", "脱出ドア");
		Assert.Null(DoorAnim.GetState());
		Bg("05", "テンキー");
		var red = UpObj("St04テンキー", "テンキーの光(赤)");
		// A code that is too short and one that differs in its sixth digit both light the red lamp
		// for under 0.2 s and set nothing; the right code still works afterwards.
		foreach (var code in new[] { new[] { 1, 2, 10 }, new[] { 1, 2, 1, 1, 2, 1, 10 } })
		{
			Press("St04テンキー", code);
			Assert.True(red.IsActive);
			UnityHost.StepSeconds(0.2f);
			Assert.False(red.IsActive || Held("正解"));
		}
		Press("St04テンキー", 1, 2, 1, 1, 2, 2, 10);
		Assert.True(Held("正解"));
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Stage05BoilPourAndDialTheCode()
	{
		Load(5);
		Bg("01", "ミニテーブル");
		TapUp("ミニテーブル", "St05マグカップ");
		Close();
		Bg("03", "キッチン左");
		TapUp("キッチン左", "St05やかん");
		// The kettle cannot be taken before the stove has boiled it.
		Assert.False(Held("やかん"));
		TapUp("キッチン左", "St05コンロのスイッチ");
		Unlocked();
		Assert.True(Held("お湯沸かした") && UpObj("キッチン左", "St05やかんの水蒸気").IsActive);
		TapUp("キッチン左", "St05やかん");
		Close();
		M.GetItem.OnItem(M.GetItem.transform.Find("Grid/マグカップ").gameObject);
		TapUp("マグカップ", "お湯無し");
		Unlocked();
		Assert.True(Held("お湯注いだ") && UpObj("マグカップ", "注がれたお湯2").IsActive);
		Assert.Equal(new[] { "マグカップ" }, M.GetItem.GetItemNames);
		Close();
		Bg("05", "テンキー");
		// Key i+1 is pressed counts[i] times: key 1 four times, key 2 none, keys 3 and 4 eight
		// times each, and key 5 ten times, before key 10 enters the code.
		Dials("St05テンキー", 4, 0, 8, 8, 10);
		Press("St05テンキー", 10);
		Assert.True(Held("正解") && M.GetBgObj.GetBgObjEvent("05", "テンキー正解後").IsActive);
		Unlocked();
		Cleared(5);
	}

	[Fact]
	public void Stage06RabbitRidesTheRoombaThenTheCode()
	{
		Load(6);
		Bg("01", "ソファ");
		TapUp("ソファ", "St06うさ");
		Close();
		Bg("01", "ルンバ");
		TapUp("ルンバ", "ボディ");
		Assert.True(M.GetUpScreen.IsColl);
		// The Roomba ride closes the close-up on its own; up to 10 s is allowed for that.
		Assert.True(UnityHost.StepUntil(() => !M.GetUpScreen.IsActive, 10f));
		Assert.True(M.GetBgObj.GetBgObjEvent("01", "状態3").IsActive && M.GetBgObj.GetBgObjEvent("03", "状態2").IsActive);
		Bg("01", "カーペット");
		Assert.True(UpObj("カーペット", "ルンバ").IsActive);
		Close();
		Bg("05", "テンキー");
		Press("テンキー", 1, 0, 8, 1, 10);
		Assert.True(Held("正解"));
		Unlocked();
		Cleared(6);
	}

	[Fact]
	public void Stage07TabletRetypesAfterAWrongCodeThenTheKeyScreen()
	{
		Load(7);
		Bg("03", "キッチン上");
		TapUp("キッチン上", "St07タブレット");
		TapUp("タブレット", "電源");
		Assert.True(UpObj("タブレット", "テンキー").IsActive);
		foreach (int key in new[] { 1, 2, 3, 4, 5, 7, 0, 7, 8, 9, 6, 5, 2 })
			if (key == 0) Unlocked(); else TapUp("タブレット", "Key" + key);
		Assert.False(Held("正解"));
		Unlocked();
		Assert.True(UpObj("タブレット", "鍵").IsActive);
		TapUp("タブレット", "鍵");
		Assert.True(Held("正解") && UpObj("タブレット", "ドアオープン").IsActive);
		Cleared(7);
	}

	[Fact]
	public void Stage08FilmOnTheWallThenTheCode()
	{
		Load(8);
		Bg("06", "フィルム");
		Close();
		Bg("07", "壁");
		Bg("07", "壁のフィルムのアップ");
		Assert.True(M.GetUpScreen.GetUpObj("フィルム").IsActive);
		Close();
		// OnBgUpClose closes the wall zoom, which hides its background object.
		Scenes.UI.ToolBar.OnBgUpClose();
		Assert.False(M.GetBgObj.GetBgObjEvent("07", "壁のフィルムのアップ").IsActive);
		Bg("05", "テンキー");
		Press("テンキー", 8, 0, 6, 9, 10);
		Assert.True(Held("正解"));
		Unlocked();
		Cleared(8);
	}

	[Fact]
	public void Stage09BulbAndCordsHalfOpenTheDoor()
	{
		Load(9);
		Bg("03", "キッチン中央");
		TapUp("キッチン中央", "St09電球");
		Close();
		Bg("07", "状態1");
		TapUp("電灯", "右のソケット");
		// Once the bulb is in the socket, all three cords take taps.
		Assert.All(new[] { "0", "1", "2" }, cord => Assert.True(UpObj("電灯", cord).GetColl.enabled));
		Assert.True(UpObj("電灯", "右").IsActive && M.GetBgObj.GetBgObjEvent("07", "状態2").IsActive);
		foreach (string cord in new[] { "1", "1", "2" })
		{
			TapUp("電灯", cord);
			// 0.4 s between pulls lets each cord's animation finish before the next tap.
			UnityHost.StepSeconds(0.4f);
		}
		Assert.True(Held("正解") && !M.GetUpScreen.IsActive && M.GetBgObj.GetBgObjEvent("07", "状態3").IsActive);
		Go("05");
		Assert.Equal("半開き", DoorAnim.GetState());
		// The door already stands half open, so one tap finishes opening it; ClearKeys is called
		// directly because Cleared would tap the door again first.
		Scenes.TapBg("05", "脱出ドア");
		Assert.Equal("途中からドア開く", DoorAnim.GetState());
		ClearKeys(9);
	}
}
