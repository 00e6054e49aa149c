/*
 * Plays stages 22 to 25 in the same way as the stage 18 to 21 tests. Stage 25 also checks the
 * ending: the PlayerPrefs clear flag, a "clearstage" record in ActTransmission.Sent, the stage's
 * flower particles and the switch to the Result scene. The last test shows that the door and a
 * wrong clock setting change nothing before the puzzle is solved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static StagePlay;

/// <summary>Stages 22 to 25 from their scenes to the clear keys (25: the ending and "Result"), and what the code refuses.</summary>
public class Stages22To25Tests
{
	public Stages22To25Tests() { Scenes.Setup(); }

	[Fact]
	public void Stage22DialSafeKeyToClear()
	{
		Load(22);
		Bg("06", "クローゼット");
		// The drawer opens its own close-up, and the dial is taken there.
		Scenes.TapUp("クローゼット", "引き出し");
		Scenes.TapUp("クローゼットの引き出し", "ダイヤル");
		Assert.True(Held("ダイヤル"));
		Close();
		Bg("01", "ミニテーブル");
		Scenes.TapUp("ミニテーブル", "金庫正面");
		Scenes.TapUp("ミニテーブル", "金庫");
		Assert.True(UpObj("ミニテーブル", "ダイヤル").IsActive);
		// Each dial is tapped the number of times at its index: dial 1 once, dial 2 seven times,
		// dial 3 five times and dial 4 three times. The 0.3-second steps let each turn finish.
		int[] turns = { 1, 7, 5, 3 };
		for (int d = 0; d < 4; d++)
			for (int i = 0; i < turns[d]; i++) { Scenes.TapUp("ミニテーブル", "ダイヤル" + (d + 1)); UnityHost.StepSeconds(0.3f); }
		Assert.True(Held("正解"));
		UnityHost.StepSeconds(1f);
		Scenes.TapUp("ミニテーブル", "月の鍵");
		// Taking the key shows the event object on background 01.
		Assert.True(M.GetBgObj.GetBgObjEvent("01", "鍵ゲット").IsActive);
		Cleared(22);
	}

	[Fact]
	public void Stage23BottleHumidifierCodeToClear()
	{
		Load(23);
		Bg("07", "カレンダー");
		// The calendar is taken from the table close-up, even though Bg was given the calendar
		// view.
		Scenes.TapUp("テーブルの俯瞰", "カレンダー");
		Assert.True(Held("カレンダー"));
		Close();
		Bg("04", "冷蔵庫");
		Scenes.TapUp("冷蔵庫", "ペットボトル");
		Close();
		Bg("02", "加湿器");
		Scenes.TapUp("加湿器", "水不足");
		// With the bottle held, tapping the humidifier shows an event object on background 02.
		Assert.True(M.GetBgObj.GetBgObjEvent("02", "結露").IsActive);
		Close();
		Bg("05", "テンキー");
		Dials("テンキー", 1, 6, 0, 4, 5);
		Press("テンキー", 10);
		Assert.True(Held("正解"));
		Cleared(23);
	}

	[Fact]
	public void Stage24CleanMugBoxCodeRabbitToClear()
	{
		Load(24);
		Bg("07", "マグカップ");
		Scenes.TapUp("テーブルの俯瞰", "マグカップ");
		Scenes.TapUp("マグカップ", "マグカップ");
		// Without the sponge, tapping the mug does not clean it.
		Assert.False(Held("綺麗なマグカップ"));
		Close();
		Bg("03", "キッチン右");
		Scenes.TapUp("キッチン右", "スポンジ");
		Close();
		// Selecting the mug in the item grid prepares the next tap, which cleans it now that the
		// sponge is held.
		M.GetItem.OnItem(M.GetItem.transform.Find("Grid/マグカップ").gameObject);
		Scenes.TapUp("マグカップ", "マグカップ");
		Assert.True(Held("綺麗なマグカップ"));
		Close();
		Bg("04", "箱");
		Dials("箱", 8, 1);
		Assert.True(Held("正解"));
		UnityHost.StepSeconds(1f);
		Scenes.TapUp("箱", "鍵");
		Close();
		Bg("02", "黄金のうさぎ");
		Scenes.TapUp("黄金のうさぎ", "鍵穴");
		UnityHost.StepSeconds(1f);
		Cleared(24);
	}

	[Fact]
	public void Stage25ClockPlanetariumCodeEndingToResult()
	{
		// Load returns the stage object that GetField reads later.
		var st = Load(25);
		Bg("07", "時計");
		// The hour button is pressed nine times with 0.3 seconds after each press before OK is
		// tapped.
		for (int i = 0; i < 9; i++) { Scenes.TapUp("時計", "短針ボタン"); UnityHost.StepSeconds(0.3f); }
		Scenes.TapUp("時計", "OKボタン");
		UnityHost.StepSeconds(1.5f);
		Assert.False(UpObj("プラネタリウム", "蓋").IsActive);
		Scenes.TapUp("プラネタリウム", "スイッチ正面");
		Scenes.TapUp("プラネタリウム", "スイッチ");
		UnityHost.StepSeconds(1.5f);
		Assert.True(M.GetBgObj.GetBgObjEvent("05", "電気OFF").IsActive);
		Bg("05", "テンキー");
		Dials("テンキー", 11, 4, 4, 8, 5, 1, 7, 10, 3);
		Press("テンキー", 10);
		Assert.True(Held("正解"));
		Door();
		Assert.Equal(1, PlayerPrefs.GetInt("ステージ25_クリア"));
		Assert.Contains(ActTransmission.Sent, p => p.key == "clearstage" && p.value == 25);
		// The flowers must start within 3 seconds of the door.
		Assert.True(UnityHost.StepUntil(() => UnityHost.GetField<ParticleSystem>(st, "flower").isPlaying, 3f));
		Assert.True(UnityHost.StepUntil(() => SceneManager.GetActiveScene().name == "Result", 10f));
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Stage25DoorAndWrongClockDoNothingBeforeThePuzzle()
	{
		var st = Load(25);
		// Tapping the door before the puzzle sets no clear flag, shows no clear screen and leaves
		// the stage's ending object inactive.
		Door();
		UnityHost.StepSeconds(2f);
		Assert.Equal(0, PlayerPrefs.GetInt("ステージ25_クリア"));
		Assert.False(Scenes.UI.GetStageClear.IsClear);
		Assert.False(UnityHost.GetField<GameObject>(st, "edobj").activeSelf);
		Bg("07", "時計");
		Scenes.TapUp("時計", "長針ボタン");
		UnityHost.StepSeconds(0.3f);
		Scenes.TapUp("時計", "OKボタン");
		// After one wrong press and OK, the red light turns on; a second later it is off again and
		// the lid is still in place.
		Assert.True(UpObj("時計", "時計テンキーの光(赤)").IsActive);
		UnityHost.StepSeconds(1f);
		Assert.True(UpObj("プラネタリウム", "蓋").IsActive);
		Assert.False(UpObj("時計", "時計テンキーの光(赤)").IsActive);
		Assert.Empty(UnityHost.Exceptions);
	}
}
