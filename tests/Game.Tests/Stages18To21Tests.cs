/*
 * Drives stages 18 to 21 through the StagePlay and Scenes helpers. Each test loads a stage, opens
 * a background close-up with Bg, taps close-up objects and advances host time so animations and
 * timed events finish. It then checks held flags or object states before asserting the clear with
 * Cleared. Hold builds a touch from Began to Ended, so the length of a press is set by the seconds
 * stepped between them.
 */
using UnityEngine;
using Xunit;
using static Scenes;
using static StagePlay;

/// <summary>Stages 18 to 21 played by taps from their scenes to the clear keys, and what the code refuses.</summary>
public class Stages18To21Tests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so Setup runs before every test.
	/// </summary>
	public Stages18To21Tests() { Scenes.Setup(); }

	/// <summary>The close button once (back to the close-up below).</summary>
	static void Back() { Scenes.UI.ToolBar.OnUpClose(); }

	/// <summary>A finger held on a close-up object for some seconds.</summary>
	static void Hold(string closeup, string tag, float seconds)
	{
		// The object's world position is projected through the SubCamera, so the touch lands where
		// the close-up draws the object.
		Vector2 at = M.transform.Find("CameraController/SubCamera").GetComponent<Camera>().WorldToScreenPoint(UpObj(closeup, tag).transform.position);
		UnityHost.Touch(at, TouchPhase.Began);
		// The time stepped here is the hold length that the code under test measures.
		UnityHost.StepSeconds(seconds);
		UnityHost.Touch(at, TouchPhase.Ended);
		// One more frame lets the release be handled before the caller asserts.
		UnityHost.Step();
	}

	[Fact]
	public void Stage18CansKeyDrawerPiggyCoinBoltsGaugeToClear()
	{
		Load(18);
		Bg("04", "冷蔵庫");
		// Three taps with 1.2 seconds after each let every tap's effect finish; after the third,
		// the object's collider is off.
		for (int i = 0; i < 3; i++) { TapUp("冷蔵庫", "缶"); UnityHost.StepSeconds(1.2f); }
		Assert.False(UpObj("冷蔵庫", "缶").GetColl.enabled);
		TapUp("冷蔵庫", "鍵");
		Close();
		Bg("03", "キッチン中央");
		TapUp("キッチン中央", "下段引き出し");
		// Using the key on the drawer drops the key and sets a separate flag.
		Assert.True(Held("鍵開けた") && !Held("鍵"));
		TapUp("キッチン中央", "下段引き出し");
		// The second tap is checked on the animator's state at index 3, not at index 0.
		Assert.Equal("下段引き出し開ける", M.GetUpScreen.GetUpObj("キッチン中央").GetAnimator.GetState(3));
		TapUp("キッチン中央", "貯金箱");
		TapUp("貯金箱", "蓋");
		// One second lets the lid's effect run before the coin and piggy-bank flags are checked.
		UnityHost.StepSeconds(1f);
		Assert.True(Held("コイン") && !Held("貯金箱"));
		Close();
		Bg("05", "指紋認証機");
		UnityHost.Step(10);
		// The first 0.6-second hold comes before the bolts, and the case only goes inactive after
		// both bolts are tapped.
		Hold("指紋認証機", "指紋", 0.6f);
		TapUp("指紋認証機", "上のボルト");
		UnityHost.StepSeconds(0.6f);
		TapUp("指紋認証機", "下のボルト");
		UnityHost.StepSeconds(0.6f);
		Assert.False(UpObj("指紋認証機", "ケース").IsActive);
		// A 0.2-second hold is refused while a 0.6-second hold is accepted, so the required hold
		// time lies between them.
		Hold("指紋認証機", "指紋", 0.2f);
		Assert.False(Held("正解"));
		Hold("指紋認証機", "指紋", 0.6f);
		Assert.True(Held("正解") && UpObj("指紋認証機", "認証OK").IsActive);
		Cleared(18);
	}

	[Fact]
	public void Stage19PencilSharpenedMemoCodeToClear()
	{
		Load(19);
		Bg("07", "テーブルの俯瞰");
		TapUp("テーブルの俯瞰", "鉛筆");
		Close();
		Bg("02", "鉛筆削り");
		TapUp("鉛筆削り", "鉛筆削り");
		UnityHost.StepSeconds(1f);
		Assert.True(Held("削った鉛筆") && !Held("鉛筆") && !Held("鉛筆削り"));
		Close();
		Bg("01", "ミニテーブル");
		TapUp("ミニテーブル", "メモ");
		TapUp("メモ", "メモ");
		// Tapping the memo with the sharpened pencil uses it up and shows the hint in both
		// close-ups.
		Assert.True(UpObj("メモ", "ヒント").IsActive && UpObj("ミニテーブル", "ヒント").IsActive && !Held("削った鉛筆"));
		Close();
		Bg("05", "テンキー");
		// The sequence 1, 9 followed by 10 is refused, and 1, 9, 0 followed by 10 is accepted.
		Press("テンキー", 1, 9, 10);
		Assert.False(Held("正解"));
		Press("テンキー", 1, 9, 0, 10);
		Assert.True(Held("正解"));
		Cleared(19);
	}

	[Fact]
	public void Stage19PencilAloneIsNotSharpened()
	{
		Load(19);
		Bg("07", "テーブルの俯瞰");
		TapUp("テーブルの俯瞰", "鉛筆");
		// Tapping the pencil in its own close-up leaves it unsharpened, and the sharpener's
		// animator keeps no state at index 0.
		TapUp("鉛筆", "鉛筆");
		UnityHost.StepSeconds(1f);
		Assert.True(Held("鉛筆") && !Held("削った鉛筆"));
		Assert.Null(M.GetUpScreen.GetUpObj("鉛筆削り").GetAnimator.GetState(0));
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Stage20RoofChestSliderToClear()
	{
		Load(20);
		Bg("01", "ミニテーブル");
		TapUp("ミニテーブル", "ミニハウスの俯瞰");
		TapUp("ミニテーブル", "ミニタンス");
		// The chest cannot be taken until the roof has been tapped.
		Assert.False(Held("ミニタンス"));
		TapUp("ミニテーブル", "屋根");
		TapUp("ミニテーブル", "ミニタンス");
		Assert.True(Held("ミニタンス"));
		TapUp("ミニタンス", "上段");
		Assert.Equal("上段", M.GetUpScreen.GetUpObj("ミニタンス").GetAnimator.GetState(0));
		// Back returns from the chest close-up to the table close-up under it.
		Back();
		TapUp("ミニテーブル", "ミニハウス");
		TapUp("ミニハウス", "スライダー");
		Dials("スライダー", 2, 1, 3, 0);
		Press("スライダー", 10);
		Assert.True(Held("正解"));
		Cleared(20);
	}

	[Fact]
	public void Stage21BatteryToysStandKeyToClear()
	{
		Load(21);
		Bg("07", "テーブルの仰視");
		TapUp("テーブルの仰視", "電池");
		Close();
		Bg("01", "ミニテーブル");
		// Each toy is tapped in turn, and Back returns to the table after each one.
		foreach (var toy in new[] { "車", "バス", "自転車" }) { TapUp("ミニテーブル", toy); Back(); }
		Close();
		Bg("07", "テーブルの俯瞰");
		TapUp("テーブルの俯瞰", "台座俯瞰");
		TapUp("テーブルの俯瞰", "台座");
		// A free place takes the first toy held (car, bus, bicycle): right car, left bus, centre bicycle.
		foreach (var place in new[] { "右", "左", "中央" }) TapUp("テーブルの俯瞰", place);
		Assert.True(Held("正解"));
		UnityHost.StepSeconds(1f);
		// After a second the key's collider is enabled, so the next tap can take it.
		Assert.True(UpObj("テーブルの俯瞰", "月の鍵").IsColl);
		TapUp("テーブルの俯瞰", "月の鍵");
		Cleared(21);
		// Clearing the stage removes the key from the held flags.
		Assert.False(Held("月の鍵"));
	}
}
