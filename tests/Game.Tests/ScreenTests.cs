/*
 * Drives Unity scenes from xUnit facts: each test loads a scene, advances frames with UnityHost,
 * calls the screen's handler methods directly and checks labels, active flags, PlayerPrefs and the
 * recorded calls. Scene and fade state live in static members such as CameraFade.IsFadeLock,
 * ServerExamination.Override and AssetBundleManager.HostDir, so the helpers and tests that set
 * them depend on Scenes.Setup running first. WaitScene, LoadHome and OpenMenu hide the waiting
 * that each scene needs before its handlers can be called. Every test ends by asserting that
 * UnityHost logged no exceptions.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using AssetBundles;
using GameExtention;
using UI;
using UI.StageSelect;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The in-game menu, stage clear, stage select, title, result and the camera fades, each from its scene.</summary>
public class ScreenTests
{
	/// <summary>
	/// xUnit creates a new instance for each fact, so Scenes.Setup runs before every test.
	/// </summary>
	public ScreenTests() { Scenes.Setup(); }

	/// <summary>
	/// Returns the same fixed temp folder on every call; CreateDirectory does not fail if it
	/// already exists, and nothing is written into it.
	/// </summary>
	static string EmptyDir()
	{
		return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "screens-empty")).FullName;
	}

	static bool WaitScene(string name)
	{
		// The fade flags are checked too because a scene can already be active while its fade is
		// still running or held, and handlers called then would race the fade.
		return UnityHost.StepUntil(() => SceneManager.GetActiveScene().name == name && !CameraFade.IsActive && !CameraFade.IsFadeLock);
	}

	static Home LoadHome()
	{
		SceneManager.LoadScene("Home");
		var home = Object.FindObjectOfType<Home>();
		// Home is looked up straight after LoadScene, and the wait ends only once its Title child
		// is shown and the fade has finished.
		Assert.True(UnityHost.StepUntil(() => home.transform.Find("Title").gameObject.activeSelf && !CameraFade.IsActive));
		return home;
	}

	static UIMenu OpenMenu()
	{
		SceneManager.LoadScene("Stage01");
		Assert.True(Scenes.WaitStage("Stage01"));
		while (WWW.Running > 0) System.Threading.Thread.Sleep(1);
		UnityHost.Step();
		// Taps the top bar's Home button, which is what opens the in-game menu.
		Scenes.UI.ToolBar.Topbar.Home.EventExecute();
		return Scenes.UI.GetMenu;
	}

	static UILabel Label(UIMenu menu, string path) { return menu.transform.Find(path).GetComponent<UILabel>(); }

	/// <summary>
	/// Passing true to GetComponentInChildren finds the Image even while the fade body is hidden.
	/// </summary>
	static float Alpha { get { return CameraFade.Instance.GetComponentInChildren<UnityEngine.UI.Image>(true).color.a; } }

	[Fact]
	public void MenuShowsDownloadedHintAndAnswerAndBacksOutInThreeStepsThenGoesHome()
	{
		var menu = OpenMenu();
		var manager = Scenes.Manager;
		Assert.True(menu.IsActive);
		Assert.False(Scenes.UI.ToolBar.Topbar.IsActive);
		Scenes.TapBg("01", "ミニテーブル");
		Assert.False(manager.GetUpScreen.IsActive);

		var text = Label(menu, "HintView/ScrollView/Text");
		var home = menu.transform.Find("HomeButton").gameObject;
		var answer = menu.transform.Find("AnswerButton").gameObject;
		menu.OnHint();
		Assert.Equal("ミニテーブルを調べよう。", text.text);
		Assert.False(home.activeSelf);
		menu.OnAnswer();
		Assert.Equal("ミニテーブルの「月の鍵」を取る\n脱出ドアで月の鍵を使う", text.text);
		Assert.Equal("答え", Label(menu, "HintView/Info").text);
		Assert.False(answer.activeSelf);

		// Back steps down one level at a time: answer to hint, then hint view to menu, then menu
		// closed with both bars shown again.
		menu.OnBack();
		Assert.Equal("ヒント", Label(menu, "HintView/Info").text);
		Assert.Equal("ミニテーブルを調べよう。", text.text);
		Assert.True(answer.activeSelf);
		menu.OnBack();
		Assert.False(menu.transform.Find("HintView").gameObject.activeSelf);
		Assert.True(menu.IsActive);
		Assert.True(home.activeSelf);
		menu.OnBack();
		Assert.False(menu.IsActive);
		Assert.True(Scenes.UI.ToolBar.Topbar.IsActive && Scenes.UI.ToolBar.Bottombar.IsActive);
		Scenes.TapBg("01", "ミニテーブル");
		Assert.True(manager.GetUpScreen.IsActive);

		menu.OnHome();
		Assert.True(WaitScene("Home"));
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void MenuKeepsTheSceneTextsWithTheServerUnreachableThenGoesToSelect()
	{
		// Points the hint server at an empty local folder as a file URI; the trailing separator
		// makes the URI name the folder itself.
		ServerExamination.Override = new Uri(EmptyDir() + Path.DirectorySeparatorChar).AbsoluteUri;
		var menu = OpenMenu();
		menu.OnHint();
		// With nothing to download, the label shows the menu's failure text instead of a hint.
		Assert.Equal("ヒントを読み込めませんでした", Label(menu, "HintView/ScrollView/Text").text);
		menu.OnAnswer();
		Assert.Equal("答えを読み込めませんでした", Label(menu, "HintView/ScrollView/Text").text);
		// Two Backs leave the hint view and return to the open menu before Select is called.
		menu.OnBack(); menu.OnBack();
		menu.OnSelect();
		Assert.True(WaitScene("Select"));
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void StageClearSavesSendsShowsAndRetriesOrGoesNext()
	{
		// The loop runs once per exit: Retry on the first pass reloads Stage01, Next on the second
		// pass goes to Stage02.
		foreach (var next in new[] { "Stage01", "Stage02" })
		{
			SceneManager.LoadScene("Stage01");
			Assert.True(Scenes.WaitStage("Stage01"));
			var manager = Scenes.Manager;
			var clear = Scenes.UI.GetStageClear;
			// Clearing stage 1 saves its clear flag and stage 2's unlock flag, and sends
			// "clearstage" with the value 1.
			clear.EventStart();
			Assert.True(clear.IsClear);
			Assert.Equal(1, PlayerPrefs.GetInt("ステージ1_クリア"));
			Assert.Equal(1, PlayerPrefs.GetInt("ステージ2_解放"));
			Assert.Equal("clearstage", ActTransmission.Sent.Last().key);
			Assert.Equal(1, ActTransmission.Sent.Last().value);
			if (next == "Stage01") clear.OnRetry(); else clear.OnNext();
			// Waiting for the fade first matters on the retry pass: Stage01 is already loaded, so
			// WaitStage alone could succeed before the reload.
			Assert.True(UnityHost.StepUntil(() => CameraFade.IsActive));
			Assert.True(Scenes.WaitStage(next));
			// A different manager instance proves that the scene was reloaded even when the next
			// stage is the same one.
			Assert.NotSame(manager, Scenes.Manager);
			Assert.False(Scenes.UI.GetStageClear.IsClear);
		}
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void StageSelectBuildsAButtonPerStageLocksGraysAndFadesToATappedStage()
	{
		PlayerPrefs.SetInt("ステージ1_クリア", 1);
		PlayerPrefs.SetInt("ステージ2_解放", 1);
		SceneManager.LoadScene("Select");
		var grid = Object.FindObjectOfType<UIGrid>();
		Assert.True(UnityHost.StepUntil(() => grid.transform.childCount == 25));
		UnityHost.Step(2);
		Assert.Equal(1, PlayerPrefs.GetInt("ステージ1_解放"));
		var levels = grid.GetComponentsInChildren<UISceneLevel>(true);
		// Sorted button names must be exactly Stage01 to Stage25; "d2" pads to two digits, so 7
		// gives "Stage07".
		Assert.Equal(Enumerable.Range(1, 25).Select(i => "Stage" + i.ToString("d2")), levels.Select(l => l.name).OrderBy(n => n));
		Func<string, UISceneLevel> level = name => levels.First(l => l.name == name);
		Assert.Equal("25", level("Stage25").GetComponentInChildren<UILabel>().text);
		Assert.True(level("Stage01").IsButton && level("Stage01").transform.Find("ClearMark").gameObject.activeSelf);
		Assert.True(level("Stage02").IsButton && !level("Stage02").transform.Find("ClearMark").gameObject.activeSelf);
		// Stage02 is unlocked but not cleared, so it is a button with no clear mark and no gray
		// filter; Stage03 is locked, so its collider is off and the filter is shown.
		Assert.False(level("Stage02").transform.Find("GrayFilter").gameObject.activeSelf);
		Assert.False(level("Stage03").GetComponent<BoxCollider2D>().enabled);
		Assert.True(level("Stage03").transform.Find("GrayFilter").gameObject.activeSelf);

		level("Stage01").OnScene();
		// One tap disables every stage's collider, so no second stage can be chosen during the
		// fade.
		Assert.True(levels.All(l => !l.GetComponent<BoxCollider2D>().enabled));
		Assert.True(Scenes.WaitStage("Stage01"));
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void TitleSwapsTheLoadedSpriteClosesThePackageAndGoesToSelectAndBack()
	{
		var home = LoadHome();
		var title = home.transform.Find("Title").gameObject;
		var sprite = home.GetComponentInChildren<SpriteRenderer>().sprite;
		Assert.Equal("title_logo", sprite.name);
		// The title sprite must be the same object that the asset bundle "sprite/title" returns,
		// not just one with the same name.
		Assert.Same(AssetBundleData.GetSpriteAsset("sprite/title", "title_logo"), sprite);

		title.SetActive(false);
		home.OnActPackageClose();
		Assert.Equal("Close()", ActPackage.Calls.Last());
		Assert.Equal("Show()", AdEscapeBaner.Calls.Last());
		Assert.True(title.activeSelf);

		home.StageSelect();
		Assert.True(WaitScene("Select"));
		Object.FindObjectOfType<UIStageSelect>().OnHome();
		Assert.True(WaitScene("Home"));
		Assert.True(Object.FindObjectOfType<Home>().transform.Find("Title").gameObject.activeSelf);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void TitleShowsWithNothingAtTheAssetHost()
	{
		// An empty asset host leaves no bundle loaded; Home must still open with a null sprite and
		// no exceptions.
		AssetBundleManager.HostDir = EmptyDir();
		var home = LoadHome();
		Assert.False(AssetBundleData.IsLoaded);
		Assert.Null(home.GetComponentInChildren<SpriteRenderer>().sprite);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void ResultReachedByFadeReviewsOrGoesHome()
	{
		Func<Result> toresult = () =>
		{
			LoadHome();
			CameraFade.IsFadeLock = true;
			CameraFade.Trans(0.25f, "Result");
			Assert.True(WaitScene("Result"));
			return Object.FindObjectOfType<Result>();
		};
		// The stored review URL is the one that OnReview opens, and the test expects it to be
		// opened exactly once.
		PlayerPrefs.SetString("reviewurl", "https://review.example/app");
		var result = toresult();
		result.OnReview();
		Assert.Equal(1, PlayerPrefs.GetInt("レビュー"));
		Assert.True(AdManager.IsExclusion);
		Assert.False(result.transform.Find("ReviewButtons").gameObject.activeSelf);
		Assert.Equal(new[] { "https://review.example/app" }, UnityHost.OpenedUrls);

		// toresult reloads Home and fades to Result again, so this fact checks the second button
		// on a fresh Result screen.
		toresult().OnNotReview();
		Assert.Equal(2, PlayerPrefs.GetInt("レビュー"));
		Assert.True(WaitScene("Home"));
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void FadesHoldWhileLockedRunTheirWorkAndFadeBackIn()
	{
		LoadHome();
		var body = CameraFade.Instance.transform.Find("Body").gameObject;
		var text = body.GetComponentInChildren<UnityEngine.UI.Text>(true);
		bool ran = false;
		CameraFade.IsFadeLock = true;
		// Fades out over 0.5 s, runs the action, then fades back in over 0.5 s; the lock holds the
		// screen dark in between.
		CameraFade.Trans(0.5f, () => ran = true, 0.5f);
		UnityHost.StepSeconds(0.25f);
		// At 0.25 s into a 0.5 s fade the alpha should be near the middle, 0.5.
		Assert.InRange(Alpha, 0.3f, 0.7f);
		Assert.True(body.activeSelf && CameraFade.IsActive && !ran);
		UnityHost.StepSeconds(2f);
		Assert.True(ran && Alpha == 1f && text.gameObject.activeSelf);
		// The loading text must be a non-empty prefix of "Now Loading".
		Assert.True(text.text.Length > 0 && "Now Loading".StartsWith(text.text));
		CameraFade.IsFadeLock = false;
		// For 0.3 s after the lock is released the screen is still fully covered.
		UnityHost.StepSeconds(0.3f);
		Assert.Equal(1f, Alpha);
		Assert.True(UnityHost.StepUntil(() => !CameraFade.IsActive));
		Assert.True(Alpha == 0f && !body.activeSelf && !text.gameObject.activeSelf);

		bool done = false;
		IEnumerator Work() { yield return new WaitForSeconds(1f); done = true; }
		// With a coroutine as the work, the fade waits for it to finish: at 0.5 s the 1 s wait is
		// still running, so the screen stays dark and done is false.
		CameraFade.Trans(0.1f, Work());
		UnityHost.StepSeconds(0.5f);
		Assert.True(Alpha == 1f && !done);
		Assert.True(UnityHost.StepUntil(() => !CameraFade.IsActive));
		Assert.True(done && Alpha == 0f);

		// Turning the camera on shows the body at full alpha with an empty loading text, and
		// turning it off resets the alpha to 0.
		CameraFade.SetCameraActive(true);
		Assert.True(CameraFade.IsActive && body.activeSelf && Alpha == 1f && text.text == "");
		CameraFade.SetCameraActive(false);
		Assert.True(!CameraFade.IsActive && Alpha == 0f);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void OneWayFadeMovesTheScreenAlpha()
	{
		LoadHome();
		// Mode.In moves the alpha from 0 up to 1: after two frames it is between the ends, and
		// about 0.2 s later it is near 0.5.
		CameraFade.Start(CameraFade.Mode.In, 0.5f);
		UnityHost.Step(2);
		Assert.InRange(Alpha, 0.01f, 0.99f);
		UnityHost.StepSeconds(0.2f);
		Assert.InRange(Alpha, 0.4f, 0.6f);
		Assert.True(UnityHost.StepUntil(() => !CameraFade.IsActive));
		Assert.Equal(1f, Alpha);

		CameraFade.IsFadeLock = true;
		// A locked Out fade stays at alpha 1 and active for a full second, then falls to 0 once
		// the lock is released.
		CameraFade.Start(CameraFade.Mode.Out, 0.5f);
		UnityHost.StepSeconds(1f);
		Assert.True(CameraFade.IsActive && Alpha == 1f);
		CameraFade.IsFadeLock = false;
		Assert.True(UnityHost.StepUntil(() => !CameraFade.IsActive));
		Assert.Equal(0f, Alpha);

		// A fader whose body starts shown and whose image is not assigned finds the image itself.
		var fader = Scenes.Obj("Fader", null, false);
		var body = Scenes.Obj("Body", fader);
		Scenes.Add<UnityEngine.UI.Image>(body, "WhiteTex");
		// The fader is created inactive, so Unity does not run the new component's Awake or
		// OnEnable until SetActive(true), after both private fields have been set by reflection.
		UnityHost.SetField(fader.AddComponent<CameraFade>(), "body", body);
		UnityHost.SetField(fader.GetComponent<CameraFade>(), "loading_text", Scenes.Add<UnityEngine.UI.Text>(body, "LoadingText"));
		fader.SetActive(true);
		// Enabling the fader hides a body that started shown.
		Assert.False(body.activeSelf);
		Assert.Empty(UnityHost.Exceptions);
	}
}
