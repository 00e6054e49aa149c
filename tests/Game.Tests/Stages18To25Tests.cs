using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static StagePlay;

/// <summary>Stages 18 to 25 from their scenes to the clear keys (25: the ending and "Result"), and what the code refuses.</summary>
public class Stages18To25Tests
{
	public Stages18To25Tests()
	{
		Scenes.Setup();
		Scenes.Stages[18] = new[] { "bg 05 指紋認証機", "up 冷蔵庫 鍵", "up 冷蔵庫 缶", "up キッチン中央 貯金箱", "up 貯金箱", "up 鍵", "up コイン",
			"up 指紋認証機 ケース", "up 指紋認証機 上のボルト", "up 指紋認証機 下のボルト", "up 指紋認証機 認証OK", "off 指紋認証機 認証OK",
			"clip オープン 0.5", "clip 上のボルト 0.5", "clip 下のボルト 0.5", "clip ゲージ 0.5" };
		Scenes.Stages[19] = new[] { "bg 01 メモ", "off 01 メモ", "bg 02 鉛筆削り", "bg 07 鉛筆", "up 鉛筆削り", "up テーブルの俯瞰 鉛筆",
			"up ミニテーブル ヒント", "up メモ ヒント", "off ミニテーブル ヒント", "off メモ ヒント", "up 鉛筆", "up 削った鉛筆",
			"up テンキー", "pad テンキー - Tenkey Key0,Key1,Key9,Key10", "clip 削る 0.5" };
		Scenes.Stages[20] = new[] { "bg 01 屋根", "off 01 屋根", "up ミニテーブル 屋根", "up ミニテーブル ミニタンス", "up ミニテーブル ミニハウスの俯瞰",
			"up ミニタンス", "up ミニハウス", "up スライダー", "pad スライダー - SliderTab Key1,Key2,Key3,Key4,Key10" };
		Scenes.Stages[21] = new[] { "bg 01 車", "bg 01 バス", "bg 01 自転車", "bg 01 おもちゃ置いた", "bg 07 おもちゃ置いた", "bg 07 台座電源ON",
			"off 01 おもちゃ置いた", "off 07 おもちゃ置いた", "off 07 台座電源ON", "up テーブルの仰視 電池", "up 車", "up バス", "up 自転車", "up 電池", "up 月の鍵",
			"up ミニテーブル 車", "up ミニテーブル バス", "up ミニテーブル 自転車", "up テーブルの俯瞰 月の鍵", "up テーブルの俯瞰 右", "up テーブルの俯瞰 中央",
			"up テーブルの俯瞰 左", "up テーブルの俯瞰 台座", "up テーブルの俯瞰 台座俯瞰", "up テーブルの俯瞰 電池", "up テーブルの俯瞰 数字表示",
			"up テーブルの俯瞰 車", "up テーブルの俯瞰 バス", "up テーブルの俯瞰 自転車", "off テーブルの俯瞰 電池", "off テーブルの俯瞰 数字表示",
			"off テーブルの俯瞰 車", "off テーブルの俯瞰 バス", "off テーブルの俯瞰 自転車", "clip 開く 0.5" };
		Scenes.Stages[22] = new[] { "bg 01 取手", "bg 01 開ける", "bg 01 鍵ゲット", "off 01 取手", "off 01 開ける", "off 01 鍵ゲット",
			"up クローゼットの引き出し ダイヤル", "up ダイヤル", "up 月の鍵", "up ミニテーブル 月の鍵", "up ミニテーブル ダイヤル", "up ミニテーブル ダイヤル1",
			"up ミニテーブル ダイヤル2", "up ミニテーブル ダイヤル3", "up ミニテーブル ダイヤル4", "up ミニテーブル ダイヤル一式", "up ミニテーブル 金庫正面",
			"up ミニテーブル 金庫", "off ミニテーブル ダイヤル", "clip 開ける 0.5" };
		Scenes.Stages[23] = new[] { "bg 01 結露", "bg 02 結露", "bg 08 結露", "off 01 結露", "off 02 結露", "off 08 結露", "bg 07 カレンダー",
			"up 冷蔵庫 ペットボトル", "up テーブルの俯瞰 カレンダー", "up 加湿器 給水", "up 加湿器 水不足", "up 加湿器 水満タン", "off 加湿器 給水",
			"off 加湿器 水満タン", "up ペットボトル", "up カレンダー", "up テンキー", "pad テンキー - TextureTenkey Key1,Key2,Key3,Key4,Key5,Key10" };
		Scenes.Stages[24] = new[] { "bg 07 マグカップ", "bg 04 開いた", "off 04 開いた", "up テーブルの俯瞰 マグカップ", "up キッチン右 スポンジ",
			"up 箱 箱テンキー", "up 箱 鍵", "pad 箱 箱テンキー St24Tenkey 3", "up マグカップ", "up スポンジ", "up 綺麗なマグカップ", "up 鍵",
			"up 黄金のうさぎ", "clip 開く 0.5" };
		Scenes.Stages[25] = Enumerable.Range(1, 8).SelectMany(i => new[] { "bg 0" + i + " 電気OFF", "off 0" + i + " 電気OFF" }).Concat(new[] {
			"bg 01 蓋オープン", "off 01 蓋オープン", "up プラネタリウム スイッチ正面", "up プラネタリウム 蓋", "up 時計 長針", "up 時計 短針",
			"up 時計 長針ボタン", "up 時計 短針ボタン", "up 時計 OKボタン", "up 時計 時計テンキーの光(赤)", "up 時計 時計テンキーの光(緑)",
			"off 時計 時計テンキーの光(赤)", "off 時計 時計テンキーの光(緑)", "up テンキー", "pad テンキー - TextureTenkey 10",
			"clip スイッチON 0.5", "field flower", "field edobj" }).ToArray();
	}

	[Fact]
	public void Stage18CansKeyDrawerPiggyCoinBoltsGaugeToClear()
	{
		SceneManager.LoadScene("Stage18");
		var can = Object.FindObjectOfType<GameStage18>().transform.Find("UpScreenManager/冷蔵庫/缶").gameObject;
		for (int i = 0; i < 3; i++) Scenes.Obj("缶" + i, can);
		Assert.True(Scenes.WaitStage("Stage18"));
		var st = (GameStage18)Scenes.Manager;
		Scenes.Manager.GetUpScreen.Show("冷蔵庫");
		for (int i = 0; i < 4; i++) { st.OnCan(); UnityHost.StepSeconds(1.2f); }
		Assert.False(UpObj("冷蔵庫", "缶").GetColl.enabled);
		st.OnGetKey();
		var drawer = UpObj("キッチン中央", "下段引き出し");
		drawer.ButtonUp();
		Assert.True(Held("鍵開けた"));
		Assert.False(Held("鍵"));
		drawer.ButtonUp();
		Assert.Equal("下段引き出し開ける", Scenes.Manager.GetUpScreen.GetUpObj("キッチン中央").GetAnimator.GetState(3));
		st.OnGetPig();
		st.OnPigLid();
		UnityHost.StepSeconds(1f);
		Assert.True(Held("コイン"));
		Assert.False(Held("貯金箱"));
		st.OnFingerprint();
		st.OnFingerprintDown();
		st.OnTopBolt();
		UnityHost.StepSeconds(0.6f);
		st.OnBottomBolt();
		UnityHost.StepSeconds(0.6f);
		Assert.False(UpObj("指紋認証機", "ケース").IsActive);
		Assert.False(Held("正解"));
		st.OnFingerprintDown();
		UnityHost.StepSeconds(0.6f);
		Assert.True(Held("正解"));
		Assert.True(UpObj("指紋認証機", "認証OK").IsActive);
		Cleared(18);
	}

	[Fact]
	public void Stage19PencilSharpenedMemoCodeToClear()
	{
		var st = (GameStage19)Load(19);
		st.OnGetPencil();
		st.OnGetPencilCut();
		st.OnGetShavedPencil();
		UnityHost.StepSeconds(1f);
		Assert.True(Held("削った鉛筆"));
		Assert.False(Held("鉛筆") || Held("鉛筆削り"));
		st.OnUpMemo();
		Assert.True(UpObj("メモ", "ヒント").IsActive && UpObj("ミニテーブル", "ヒント").IsActive);
		st.OnTenkey();
		Press("テンキー", 1, 9, 10);
		Assert.False(Held("正解"));
		Press("テンキー", 1, 9, 0, 10);
		Assert.True(Held("正解"));
		Cleared(19);
	}

	[Fact]
	public void Stage19PencilAloneIsNotSharpened()
	{
		var st = (GameStage19)Load(19);
		st.OnGetPencil();
		st.OnGetShavedPencil();
		UnityHost.StepSeconds(1f);
		Assert.True(Held("鉛筆"));
		Assert.False(Held("削った鉛筆"));
		Assert.Null(Scenes.Manager.GetUpScreen.GetUpObj("鉛筆削り").GetAnimator.GetState(0));
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Stage20RoofChestSliderToClear()
	{
		var st = (GameStage20)Load(20);
		st.OnGetShelf();
		Assert.False(Held("ミニタンス"));
		st.OnRoof();
		st.OnGetShelf();
		Assert.True(Held("ミニタンス"));
		st.OnTopDrawer();
		Assert.Equal("上段", Scenes.Manager.GetUpScreen.GetUpObj("ミニタンス").GetAnimator.GetState(0));
		st.OnSliderTab();
		Dials("スライダー", 2, 1, 3, 0);
		Press("スライダー", 10);
		Assert.True(Held("正解"));
		Cleared(20);
	}

	[Fact]
	public void Stage21BatteryToysStandKeyToClear()
	{
		var st = (GameStage21)Load(21);
		st.OnGetBattery();
		Scenes.Manager.GetUpScreen.Show("テーブルの俯瞰");
		st.OnSetBattery();
		st.OnGetCar();
		st.OnRightStand();
		st.OnGetBike();
		st.OnCenterStand();
		st.OnGetBus();
		Scenes.Manager.GetUpScreen.Show("テーブルの俯瞰");
		st.OnLeftStand();
		Assert.True(Held("正解"));
		UnityHost.StepSeconds(1f);
		Assert.True(UpObj("テーブルの俯瞰", "月の鍵").IsColl);
		st.OnGetKey();
		Cleared(21);
		Assert.False(Held("月の鍵"));
	}

	[Fact]
	public void Stage22DialSafeKeyToClear()
	{
		var st = (GameStage22)Load(22);
		st.OnGetDial();
		Scenes.Manager.GetUpScreen.Show("ミニテーブル");
		st.OnSafe();
		Assert.True(UpObj("ミニテーブル", "ダイヤル").IsActive);
		int[] turns = { 1, 7, 5, 3 };
		for (int d = 0; d < 4; d++)
			for (int i = 0; i < turns[d]; i++)
			{
				if (d == 0) st.OnDial1(); else if (d == 1) st.OnDial2(); else if (d == 2) st.OnDial3(); else st.OnDial4();
				UnityHost.StepSeconds(0.35f);
			}
		Assert.True(Held("正解"));
		UnityHost.StepSeconds(1f);
		st.OnGetKey();
		Cleared(22);
	}

	[Fact]
	public void Stage23BottleHumidifierCodeToClear()
	{
		var st = (GameStage23)Load(23);
		st.OnGetWaterBottle();
		st.OnWaterSupply();
		Assert.True(Scenes.Manager.GetBgObj.GetBgObjEvent("02", "結露").IsActive);
		st.OnTenKey();
		Dials("テンキー", 1, 6, 0, 4, 5);
		Press("テンキー", 10);
		Assert.True(Held("正解"));
		Cleared(23);
	}

	[Fact]
	public void Stage24CleanMugBoxCodeRabbitToClear()
	{
		var st = (GameStage24)Load(24);
		st.OnGetMugCup();
		st.OnGetSponge();
		st.OnUpMugCup();
		Assert.True(Held("綺麗なマグカップ"));
		st.OnKeyBox();
		Dials("箱", 8, 1);
		Assert.True(Held("正解"));
		UnityHost.StepSeconds(1f);
		Assert.True(UpObj("箱", "鍵").IsColl);
		st.OnGetKey();
		st.OnRabbit();
		st.OnUpRabbit();
		UnityHost.StepSeconds(1f);
		Cleared(24);
	}

	[Fact]
	public void Stage25ClockPlanetariumCodeEndingToResult()
	{
		var st = (GameStage25)Load(25);
		Scenes.TapBg("07", "時計");
		for (int i = 0; i < 9; i++) { st.OnShortNeedle(); UnityHost.StepSeconds(0.3f); }
		st.NeedlesCheck();
		UnityHost.StepSeconds(1.5f);
		Assert.False(UpObj("プラネタリウム", "蓋").IsActive);
		st.OnPlanetaliumSwitch();
		UnityHost.StepSeconds(1.5f);
		Assert.True(Scenes.Manager.GetBgObj.GetBgObjEvent("05", "電気OFF").IsActive);
		st.OnTenkey();
		Dials("テンキー", 11, 4, 4, 8, 5, 1, 7, 10, 3);
		Press("テンキー", 10);
		Assert.True(Held("正解"));
		Door();
		Assert.Equal(1, PlayerPrefs.GetInt("ステージ25_クリア"));
		Assert.Contains(ActTransmission.Sent, p => p.key == "clearstage" && p.value == 25);
		Assert.True(UnityHost.GetField<GameObject>(st, "edobj").activeSelf);
		st.FlowerOn();
		Assert.True(UnityHost.GetField<ParticleSystem>(st, "flower").isPlaying);
		st.FlowerOn();
		st.FlowerOn();
		Assert.True(UnityHost.StepUntil(() => SceneManager.GetActiveScene().name == "Result", 5f));
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Stage25DoorAndWrongClockDoNothingBeforeThePuzzle()
	{
		var st = (GameStage25)Load(25);
		Door();
		UnityHost.StepSeconds(2f);
		Assert.Equal(0, PlayerPrefs.GetInt("ステージ25_クリア"));
		Assert.False(Scenes.UI.GetStageClear.IsClear);
		Assert.False(UnityHost.GetField<GameObject>(st, "edobj").activeSelf);
		st.OnLongNeedle();
		st.NeedlesCheck();
		Assert.True(UpObj("時計", "時計テンキーの光(赤)").IsActive);
		UnityHost.StepSeconds(1f);
		Assert.True(UpObj("プラネタリウム", "蓋").IsActive);
		Assert.False(UpObj("時計", "時計テンキーの光(赤)").IsActive);
		Assert.Empty(UnityHost.Exceptions);
	}
}
