using EscapeSystem;
using UnityEngine;
using Xunit;
using static StagePlay;

/// <summary>Stages 10 to 17, each from its scene through its puzzle to the clear screen.</summary>
public class Stages10To17Tests
{
	public Stages10To17Tests()
	{
		Scenes.Setup();
		Scenes.Stages[10] = new[] { "bg 02 状態1 Stage.OnWallFlower", "bg 02 状態2", "off 02 状態2", "bg 06 状態1", "bg 06 状態2", "off 06 状態2",
			"bg 04 ステッカー Stage.OnGetSticker", "up 冷蔵庫 St10ステッカー Stage.OnGetSticker", "up クローゼットの引き出し St10月の鍵 Stage.OnGetMoonKey",
			"up クローゼット St10テンキー", "up クローゼット St10テンキー答え", "up クローゼットの扉 St10テンキー", "up クローゼットの扉 St10テンキー答え",
			"up クローゼットの引き出し St10テンキー", "up クローゼットの引き出し St10テンキー答え",
			"up St10テンキー", "pad St10テンキー - TextureTenkey Key1,Key2,Key3,Key10", "up ステッカー", "up 月の鍵" };
		Scenes.Stages[11] = new[] { "bg 04 写真立て Stage.OnGetPictureStand", "up ゴミ箱の俯瞰 カートリッジ Stage.OnGetCartridge",
			"up テーブルの俯瞰 プリンター Stage.OnPrinter", "clip 印刷開始1 1", "up テーブルの俯瞰 インク空", "up テーブルの俯瞰 インク有り",
			"up テーブルの俯瞰 写真 Stage.OnGetPhoto", "up 写真立て プリント写真 Stage.OnPictureStand", "comp 写真立て プリント写真 MeshRenderer",
			"up テンキー", "pad テンキー - ToggleTenkey 6", "up カートリッジ", "up 写真" };
		Scenes.Stages[12] = new[] { "up ソファ タブレット Stage.OnGetTablet", "up タブレット 見取り図", "off タブレット 見取り図",
			"up St12テンキー", "pad St12テンキー - Tenkey 10" };
		Scenes.Stages[13] = new[] { "up クローゼットの扉 Tシャツ Stage.OnCloths1", "up クローゼットの扉 ドレス Stage.OnCloths2",
			"up クローゼットの扉 CD Stage.OnGetCD", "up PC ディスプレイ", "off PC ディスプレイ", "up CD",
			"up テンキー", "pad テンキー - TextureTenkey Key1,Key2,Key3,Key4,Key10" };
		Scenes.Stages[14] = new[] { "bg 07 クリアボックス", "bg 07 鍵", "up キッチン中央 St14取手 Stage.OnGetDriverHandle",
			"up 冷蔵庫 St14ボトル Stage.OnGetBottle", "up キッチン右 St14栓抜き Stage.OnGetOpener", "clip 開ける 1 3",
			"up テーブルの俯瞰 クリアボックス Stage.OnClearBox", "up テーブルの俯瞰 月の鍵 Stage.OnGetMoonKey",
			"up ドライバーの取手", "up ボトル", "up 栓抜き", "up ドライバーの芯", "up ドライバー", "up 月の鍵" };
		Scenes.Stages[15] = new[] { "bg 03 蛇口", "up クローゼットの引き出し 蛇口 Stage.OnGetFaucet", "up キッチン右 蛇口をつける所 Stage.OnFaucetPoint",
			"up キッチン右 蛇口 Stage.OnFaucet", "off キッチン右 蛇口", "up 冷蔵庫 空のケース Stage.OnGetEmptyCase",
			"up 冷蔵庫 水入りケース位置 Stage.OnFreezer", "up 冷蔵庫 水入りケース", "off 冷蔵庫 水入りケース",
			"up 冷蔵庫 氷入りケース Stage.OnGetIceCase", "off 冷蔵庫 氷入りケース", "up 水入りケース", "clip 注水 1",
			"up 蛇口", "up 空のケース", "up 氷入りケース", "up 氷の鍵" };
		Scenes.Stages[16] = new[] { "field tableset_camera", "bg 07 テーブルセット", "off 07 テーブルセット", "bg 03 ハートの皿",
			"up キッチン中央 ハートの皿 Stage.OnGetHeartDish", "up キッチン上 スペードの皿 Stage.OnGetSpadeDish",
			"up キッチン左 クローバーの皿 Stage.OnGetCloverDish", "up キッチン中央 ダイヤの皿 Stage.OnGetDiamondDish",
			"up テーブルの俯瞰 テーブルセットの俯瞰 Stage.OnTableSetOver", "up テーブルの俯瞰 ハートの皿", "up テーブルの俯瞰 スペードの皿",
			"up テーブルの俯瞰 クローバーの皿", "up テーブルの俯瞰 ダイヤの皿", "up テーブルの俯瞰 ハートのマット Stage.OnHeartMat",
			"up テーブルの俯瞰 スペードのマット Stage.OnSpadeMat", "up テーブルの俯瞰 クローバーのマット Stage.OnCloverMat",
			"up テーブルの俯瞰 ダイヤのマット Stage.OnDiamondMat", "up ハートの皿", "up スペードの皿", "up クローバーの皿", "up ダイヤの皿",
			"up テンキー", "pad テンキー - TextureTenkey Key1,Key2,Key3,Key4,Key10" };
		Scenes.Stages[17] = new[] { "bg 01 箱(鍵有り)", "off 01 箱(鍵有り)", "bg 01 箱(鍵無し)", "off 01 箱(鍵無し)", "bg 07 ダイス",
			"up テーブルの俯瞰 ダイス Stage.OnGetDice", "up ミニテーブル 箱 Stage.OnBox", "up ミニテーブル 月の鍵 Stage.OnGetKey",
			"up 箱 月の鍵 Stage.OnGetKey", "up 箱 テンキー", "pad 箱 テンキー ToggleTenkey 7", "clip 開く 1", "up 月の鍵", "up ダイス", "up ボードゲーム" };
	}

	[Fact]
	public void Stage10StickerDialsDrawerMoonKey()
	{
		var m = (GameStage10)Load(10);
		m.OnGetSticker();
		m.OnWallFlower();
		Assert.True(m.GetBgObj.GetBgObjEvent("02", "状態2").IsActive);
		m.OnUpScreen("クローゼット");
		Scenes.TapUp("クローゼット", "引き出し");
		Scenes.TapUp("クローゼットの引き出し", "上段引き出し");
		Dials("St10テンキー", 1, 4, 5);
		Press("St10テンキー", 10);
		Assert.True(UnityHost.StepUntil(() => m.GetUpScreen.GetUpObj("クローゼットの引き出し").IsActive && !m.GetUpScreen.IsColl, 1f));
		Assert.True(m.GetBgObj.GetBgObjEvent("06", "状態2").IsActive);
		Scenes.TapUp("クローゼットの引き出し", "上段引き出し");
		Assert.Equal("下引き出し上を引く", m.GetUpScreen.GetUpObj("クローゼットの引き出し").GetAnimator.GetState(1));
		Scenes.TapUp("クローゼットの引き出し", "St10月の鍵");
		Assert.True(Held("月の鍵"));
		Cleared(10);
	}

	[Fact]
	public void Stage11CartridgePrintPhotoStandToggles()
	{
		var m = (GameStage11)Load(11);
		m.OnGetCartridge();
		m.OnUpScreen("テーブルの俯瞰");
		Scenes.TapUp("テーブルの俯瞰", "プリンター");
		Assert.True(m.GetUpScreen.IsColl);
		Assert.True(UnityHost.StepUntil(() => !m.GetUpScreen.IsColl, 2f));
		Assert.True(m.GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "インク有り").IsActive);
		Scenes.TapUp("テーブルの俯瞰", "写真");
		m.OnGetPictureStand();
		Scenes.TapUp("写真立て", "プリント写真");
		Assert.False(Held("写真"));
		Assert.True(Held("写真立て"));
		m.OnTenkey();
		Press("テンキー", 2, 4, 5);
		Assert.True(Held("正解"));
		Cleared(11);
	}

	[Fact]
	public void Stage12TabletPowerCode()
	{
		var m = (GameStage12)Load(12);
		m.OnUpScreen("ソファ");
		Scenes.TapUp("ソファ", "タブレット");
		m.OnTabletPowerOn();
		Assert.True(m.GetUpScreen.GetUpObjEvent("タブレット", "見取り図").IsActive);
		m.OnTenkey();
		Press("St12テンキー", 4, 2, 3, 1, 10);
		Assert.True(Held("正解"));
		Cleared(12);
	}

	[Fact]
	public void Stage13ClothesInOrderCdPcDials()
	{
		var m = (GameStage13)Load(13);
		m.OnUpScreen("クローゼットの扉");
		Scenes.TapUp("クローゼットの扉", "ドレス");
		UnityHost.StepSeconds(0.5f);
		m.OnGetCD();
		Assert.False(Held("CD"));
		Scenes.TapUp("クローゼットの扉", "Tシャツ");
		UnityHost.StepSeconds(0.3f);
		m.OnCloths2();
		UnityHost.StepSeconds(0.3f);
		Scenes.TapUp("クローゼットの扉", "CD");
		Assert.True(Held("CD"));
		m.OnPC();
		m.OnUpPC();
		Assert.True(m.GetUpScreen.GetUpObjEvent("PC", "ディスプレイ").IsActive);
		m.OnTenkey();
		Dials("テンキー", 2, 0, 1, 3);
		Press("テンキー", 10);
		Assert.True(Held("正解"));
		Cleared(13);
	}

	[Fact]
	public void Stage14BottleDriverClearBoxMoonKey()
	{
		var m = (GameStage14)Load(14);
		m.OnGetDriverHandle();
		m.OnGetOpener();
		m.OnGetBottle();
		m.OnUpBottle();
		Assert.True(UnityHost.StepUntil(() => Held("ドライバーの芯") && !m.GetUpScreen.IsColl, 3f));
		Assert.False(Held("ボトル"));
		m.OnGetDriver();
		m.OnUpScreen("テーブルの俯瞰");
		Scenes.TapUp("テーブルの俯瞰", "クリアボックス");
		Assert.True(UnityHost.StepUntil(() => !m.GetUpScreen.IsColl, 3f));
		Assert.False(m.GetBgObj.GetBgObjEvent("07", "クリアボックス").IsActive);
		Scenes.TapUp("テーブルの俯瞰", "月の鍵");
		Assert.True(Held("月の鍵"));
		Cleared(14);
	}

	[Fact]
	public void Stage15FaucetCaseFreezerIceKey()
	{
		var m = (GameStage15)Load(15);
		m.OnGetFaucet();
		m.OnFaucetPoint();
		m.OnGetEmptyCase();
		m.OnUpScreen("キッチン右");
		Scenes.TapUp("キッチン右", "蛇口");
		Assert.True(UnityHost.StepUntil(() => Held("水入りケース") && !m.GetUpScreen.IsColl, 3f));
		m.GetUpScreen.AllClose();
		m.GetComponentInChildren<Bg04Method>().OnRefrigeratorTouch();
		Scenes.TapUp("冷蔵庫", "水入りケース位置");
		Scenes.TapUp("冷蔵庫", "冷凍庫の扉");
		var ice = m.GetUpScreen.GetUpObjEvent("冷蔵庫", "氷入りケース");
		Assert.True(ice.IsActive);
		Scenes.TapUp("冷蔵庫", "氷入りケース");
		m.OnGetIceKey();
		Assert.True(Held("氷の鍵"));
		Cleared(15);
	}

	[Fact]
	public void Stage16DishesOnMatsWrongOneComesBackThenDials()
	{
		var m = (GameStage16)Load(16);
		m.OnGetHeartDish();
		m.OnGetSpadeDish();
		m.OnGetCloverDish();
		m.OnGetDiamondDish();
		m.GetUpScreen.AllClose();
		m.OnUpScreen("テーブルの俯瞰");
		Scenes.TapUp("テーブルの俯瞰", "テーブルセットの俯瞰");
		m.OnSpadeMat();
		Assert.False(Held("ハートの皿"));
		m.OnSpadeMat();
		Assert.True(Held("ハートの皿"));
		Assert.Equal(0, m.GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "スペードのマット").CacheTransform.childCount);
		m.UpScreenClose();
		Assert.True(m.GetUpScreen.GetUpObj("テーブルの俯瞰").IsActive);
		m.OnHeartMat();
		m.OnSpadeMat();
		m.OnCloverMat();
		Assert.False(m.GetBgObj.GetBgObjEvent("07", "テーブルセット").IsActive);
		m.OnDiamondMat();
		Assert.True(m.GetBgObj.GetBgObjEvent("07", "テーブルセット").IsActive);
		m.OnTenkey();
		Dials("テンキー", 0, 2, 3, 1);
		Press("テンキー", 10);
		Assert.True(Held("正解"));
		Cleared(16);
	}

	[Fact]
	public void Stage17TogglesOpenBoxesMoonKey()
	{
		var m = (GameStage17)Load(17);
		m.OnGetKey();
		Assert.False(Held("月の鍵"));
		m.OnUpScreen("ミニテーブル");
		Scenes.TapUp("ミニテーブル", "箱");
		Assert.True(UnityHost.StepUntil(() => !m.GetUpScreen.IsColl, 1f));
		Press("箱", 1, 3, 5, 6);
		Assert.True(Held("正解"));
		Assert.True(UnityHost.StepUntil(() => m.GetBgObj.GetBgObjEvent("01", "箱(鍵有り)").IsActive && !m.GetUpScreen.IsColl, 3f));
		Scenes.TapUp("箱", "月の鍵");
		Assert.True(Held("月の鍵"));
		Assert.True(m.GetBgObj.GetBgObjEvent("01", "箱(鍵無し)").IsActive);
		Cleared(17);
	}
}
