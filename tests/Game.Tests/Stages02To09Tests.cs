using UnityEngine;
using Xunit;
using static StagePlay;

/// <summary>Stages 02 to 09, each from its scene to the clear keys, and a wrong code on stage 04.</summary>
public class Stages02To09Tests
{
	const string Keys0To10 = "Key0,Key1,Key2,Key3,Key4,Key5,Key6,Key7,Key8,Key9,Key10";

	public Stages02To09Tests()
	{
		Scenes.Setup();
		Scenes.Stages[2] = new[]
		{
			"bg 07 ナイフ #テーブルの俯瞰", "up テーブルの俯瞰 ナイフ Stage.OnGetKnife", "up ナイフ",
			"bg 03 鍵入り卵 Bg03Method.OnKitcheCenterTouch", "up キッチン中央 鍵入りの卵 Stage.OnGetKeyEgg",
			"bg 04 偽物の卵 Stage.OnGetDummyEgg", "up 冷蔵庫 偽物の卵 Stage.OnGetFridgeinDummyEgg",
			"up 偽物の卵A 卵 Stage.OnDummyEggAKnife", "up 偽物の卵B 卵 Stage.OnDummyEggBKnife", "up 鍵入り卵 卵 Stage.OnKeyEggKnife", "up 月の鍵",
		};
		Scenes.Stages[3] = new[]
		{
			"up ミニテーブル 人形の箱 Stage.OnUpDollBox", "up ミニテーブル 女の人形", "up ミニテーブル 男の人形", "up ミニテーブル ボルト",
			"up ミニテーブル 箱の扉", "up ミニテーブル St03月の鍵 Stage.OnGetMoonKey", "up クローゼットの引き出し レンチ Stage.OnGetWrench", "up レンチ",
			"up 人形の箱 女の人形 Stage.OnWomanDoll", "up 人形の箱 男の人形 Stage.OnManDoll", "up 人形の箱 ボルト", "up 人形の箱 月の鍵 Stage.OnGetMoonKey", "up 月の鍵",
			"bg 01 通常の箱 Bg01Method.OnMinitableTouch", "bg 01 扉が開いた箱 Bg01Method.OnMinitableTouch", "bg 01 鍵取得後の箱", "bg 01 ボルトの穴",
			"off 01 扉が開いた箱", "off 01 鍵取得後の箱", "off 01 ボルトの穴", "bg 04 写真立て Stage.OnGetPhotFrame", "up 写真立て",
			"clip ボルト 0.5", "clip 扉開く 0.5",
		};
		Scenes.Stages[4] = new[]
		{
			"bg 03 ワイヤー", "up キッチン右 St04ワイヤー Stage.OnWaire", "up キッチン右 St04コンタクトケース Stage.OnGetCase",
			"up ソファ St04ニッパー Stage.OnGetNipper", "up ニッパー", "up コンタクトケース 左 Stage.OnCaceCoverLeft", "up コンタクトケース 右 Stage.OnCaceCoverRight",
			"bg 05 テンキー Stage.OnUpTenkey", "up St04テンキー テンキーの光(赤)", "up St04テンキー テンキーの光(緑)", "pad St04テンキー St04テンキー Tenkey 10",
			"off St04テンキー テンキーの光(赤)", "off St04テンキー テンキーの光(緑)", "clip 切れる 0.5",
		};
		Scenes.Stages[5] = new[]
		{
			"bg 01 マグカップ Bg01Method.OnMinitableTouch", "bg 03 やかん有り Bg03Method.OnKitcheLeftTouch", "up ミニテーブル St05マグカップ Stage.OnGetMagCup",
			"up マグカップ お湯", "up マグカップ 注がれたお湯1", "up マグカップ 注がれたお湯2", "up マグカップ お湯無し Stage.OnColdMagCup",
			"up マグカップ マグカップの水蒸気", "up マグカップ テクスチャ", "off マグカップ お湯", "off マグカップ マグカップの水蒸気",
			"up キッチン左 St05やかん Stage.OnGetKettle", "up キッチン左 St05コンロのスイッチ Stage.OnUpCookingStoveSwitch", "up キッチン左 St05やかんの水蒸気",
			"up やかん やかんの水蒸気", "off キッチン左 St05やかんの水蒸気", "off やかん やかんの水蒸気",
			"comp キッチン左 St05やかんの水蒸気 ParticleSystem", "comp やかん やかんの水蒸気 ParticleSystem",
			"comp マグカップ マグカップの水蒸気 ParticleSystem", "comp マグカップ テクスチャ MeshRenderer",
			"bg 05 テンキー Stage.OnTenkey", "bg 05 テンキー正解後", "off 05 テンキー正解後", "up St05テンキー",
			"pad St05テンキー - TextureTenkey Key1,Key2,Key3,Key4,Key5,Key10", "clip スイッチオン 0.5", "clip お湯が注がれる 0.5",
		};
		Scenes.Stages[6] = new[]
		{
			"bg 01 状態1", "bg 01 状態2", "bg 01 状態3", "bg 02 状態1", "bg 02 状態2", "bg 03 状態1", "bg 03 状態2",
			"off 01 状態2", "off 01 状態3", "off 02 状態2", "off 03 状態2", "bg 01 ルンバ Stage.OnRoomba", "bg 01 カーペット Stage.OnCarpet",
			"up ソファ St06うさ Stage.OnGetUsa", "up うさ", "up ルンバ うさ", "up ルンバ ボディ Stage.OnUpOnRoomba", "comp ルンバ うさ TweenPosition",
			"up カーペット ルンバ", "bg 05 テンキー Stage.OnTenkey", "up テンキー", "pad テンキー - Tenkey " + Keys0To10,
		};
		Scenes.Stages[7] = new[]
		{
			"up キッチン上 St07タブレット Stage.OnGetTablet", "up タブレット 電源 Stage.OnTabletPowerOn", "up タブレット テンキー",
			"up タブレット 鍵 Stage.OnTabletKey", "up タブレット ドアオープン", "off タブレット テンキー", "off タブレット 鍵", "off タブレット ドアオープン",
			"pad タブレット テンキー Tablet 10",
		};
		Scenes.Stages[8] = new[]
		{
			"bg 06 フィルム Stage.OnGetFilm", "up フィルム", "bg 07 壁 Stage.OnWallFilm", "bg 07 壁のフィルムのアップ Stage.OnUpWallFilm",
			"off 07 壁のフィルムのアップ", "bg 05 テンキー Stage.OnTenkey", "up テンキー", "pad テンキー - Tenkey " + Keys0To10,
		};
		Scenes.Stages[9] = new[]
		{
			"bg 01 状態1", "bg 01 状態2", "bg 07 状態1 Stage.OnElectricLight", "bg 07 状態2 Stage.OnElectricLight", "bg 07 状態3",
			"bg 08 状態1", "bg 08 状態2", "off 01 状態2", "off 07 状態2", "off 07 状態3", "off 08 状態2",
			"up クローゼットの扉 St09服", "up キッチン中央 St09電球 Stage.OnGetLight", "up 電球", "up 電灯 右", "off 電灯 右",
			"up 電灯 右のソケット Stage.OnUpRightSocket", "up 電灯 左の電球", "up 電灯 中央の電球", "up 電灯 右の電球", "pad 電灯 - ElectricLight 0,1,2",
		};
	}

	static Animator DoorAnim { get { return M.GetBgObj.GetBgObjEvent("05", "脱出ドア").GetComponent<Animator>(); } }

	/// <summary>A tap in the open close-up, as the scene's wiring runs it (pads share the grid, so no ray).</summary>
	static void Up(string closeup, string tag)
	{
		Assert.True(M.GetUpScreen.GetUpObj(closeup).IsActive && !M.GetUpScreen.IsColl, closeup + " open");
		UpObj(closeup, tag).ButtonUp();
		UnityHost.Step();
	}

	static void Unlocked() { Assert.True(UnityHost.StepUntil(() => !M.GetUpScreen.IsColl, 5f)); }

	[Fact]
	public void Stage02KnifeCutsTheKeyEgg()
	{
		Load(2);
		Bg("07", "ナイフ");
		Up("テーブルの俯瞰", "ナイフ");
		Close();
		Bg("03", "鍵入り卵");
		Up("キッチン中央", "鍵入りの卵");
		Assert.True(M.GetUpScreen.GetUpObj("鍵入り卵").IsActive);
		Up("鍵入り卵", "卵");
		Assert.True(Held("鍵入り卵にナイフ") && Held("ナイフ"));
		Up("鍵入り卵", "卵");
		Assert.Equal(new[] { "ナイフ", "月の鍵" }, M.GetItem.GetItemNames);
		Cleared(2);
	}

	[Fact]
	public void Stage03WrenchFreesTheManDollAndSixTurnsEachOpenTheBox()
	{
		Load(3);
		Bg("06", "クローゼット");
		Up("クローゼット", "引き出し");
		Up("クローゼットの引き出し", "レンチ");
		Close();
		Bg("01", "ミニテーブル");
		Up("ミニテーブル", "人形の箱");
		Up("人形の箱", "男の人形");
		Assert.True(M.GetUpScreen.IsColl);
		Unlocked();
		Assert.False(UpObj("人形の箱", "ボルト").IsActive || Held("レンチ"));
		for (int i = 0; i < 12; i++) Up("人形の箱", i < 6 ? "女の人形" : "男の人形");
		Assert.True(Held("正解"));
		Assert.True(M.GetBgObj.GetBgObjEvent("01", "扉が開いた箱").IsActive);
		Unlocked();
		Up("人形の箱", "月の鍵");
		Assert.True(Held("月の鍵"));
		Cleared(3);
	}

	[Fact]
	public void Stage04NipperCutsTheWireAndTheCaseCodeOpens()
	{
		Load(4);
		Bg("01", "ソファ");
		Up("ソファ", "St04ニッパー");
		Close();
		Bg("03", "キッチン右");
		Up("キッチン右", "下右の扉");
		Assert.Equal("リセット右下", M.GetUpScreen.GetUpObj("キッチン右").GetAnimator.GetState(4));
		Up("キッチン右", "St04ワイヤー");
		Unlocked();
		Assert.False(UpObj("キッチン右", "St04ワイヤー").IsActive || M.GetBgObj.GetBgObjEvent("03", "ワイヤー").IsActive);
		Up("キッチン右", "下右の扉");
		Assert.Equal("右下の扉開ける", M.GetUpScreen.GetUpObj("キッチン右").GetAnimator.GetState(4));
		Up("キッチン右", "St04コンタクトケース");
		Up("コンタクトケース", "左");
		Assert.Equal("左開ける", M.GetUpScreen.GetUpObj("コンタクトケース").GetAnimator.GetState(0));
		Close();
		Bg("05", "テンキー");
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
		Up("ミニテーブル", "St05マグカップ");
		Close();
		Bg("03", "キッチン左");
		Up("キッチン左", "St05やかん");
		Assert.False(Held("やかん"));
		Up("キッチン左", "St05コンロのスイッチ");
		Unlocked();
		Assert.True(Held("お湯沸かした") && UpObj("キッチン左", "St05やかんの水蒸気").IsActive);
		Up("キッチン左", "St05やかん");
		Close();
		M.GetItem.OnItem(M.GetItem.transform.Find("Grid/マグカップ").gameObject);
		Up("マグカップ", "お湯無し");
		Unlocked();
		Assert.True(Held("お湯注いだ") && UpObj("マグカップ", "注がれたお湯2").IsActive);
		Assert.Equal(new[] { "マグカップ" }, M.GetItem.GetItemNames);
		Close();
		Bg("05", "テンキー");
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
		Up("ソファ", "St06うさ");
		Close();
		Bg("01", "ルンバ");
		Up("ルンバ", "ボディ");
		Assert.True(M.GetUpScreen.IsColl);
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
	public void Stage07TabletCodeThenTheKeyScreen()
	{
		Load(7);
		Bg("03", "キッチン上");
		Up("キッチン上", "St07タブレット");
		Up("タブレット", "電源");
		Assert.True(UpObj("タブレット", "テンキー").IsActive);
		Press("タブレット", 7, 8, 9, 6, 5, 2);
		Assert.False(Held("正解"));
		Unlocked();
		Assert.True(UpObj("タブレット", "鍵").IsActive);
		Up("タブレット", "鍵");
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
		Up("キッチン中央", "St09電球");
		Close();
		Bg("07", "状態1");
		Up("電灯", "右のソケット");
		Assert.True(UpObj("電灯", "右").IsActive && M.GetBgObj.GetBgObjEvent("07", "状態2").IsActive);
		foreach (string cord in new[] { "1", "1", "2" })
		{
			UpObj("電灯", cord).ButtonDown();
			UnityHost.StepSeconds(0.4f);
		}
		Assert.True(Held("正解") && !M.GetUpScreen.IsActive && M.GetBgObj.GetBgObjEvent("07", "状態3").IsActive);
		Go("05");
		Assert.Equal("半開き", DoorAnim.GetState());
		Scenes.TapBg("05", "脱出ドア");
		Assert.Equal("途中からドア開く", DoorAnim.GetState());
		ClearKeys(9);
	}
}
