// The start: loads "Home" as Unity would load the first scene, then plays stage 01 to the clear screen with taps,
// printing what the game computed at each step.
using System;
using System.Linq;
using EscapeSystem;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	/// <summary>
	/// Counts the steps whose check came out false; Main turns any nonzero count into exit code 1.
	/// </summary>
	static int failures;

	/// <summary>
	/// Prints one line per step and only counts a failure instead of throwing, so every later step
	/// still runs and reports.
	/// </summary>
	static void Check(bool ok, string what)
	{
		Console.WriteLine((ok ? "  ok   " : "  FAIL ") + what);
		if (!ok) failures++;
	}

	public static int Main()
	{
		// Must come first: it resets the engine, registers the scenes that are built in code and
		// clears the game's static flags, and LoadScene below only works for registered names.
		Scenes.Setup();

		Console.WriteLine("1. Title screen");
		SceneManager.LoadScene("Home");
		var home = UnityEngine.Object.FindObjectOfType<Home>();
		var title = home.transform.Find("Title").gameObject;
		// Title is built inactive in BuildHome, so frames are stepped until the game shows it and
		// the fade has finished.
		UnityHost.StepUntil(() => title.activeSelf && !CameraFade.IsActive);
		// Searched with includeInactive set to true, because the progress bar's body starts
		// hidden.
		var progress = GameExtention.AssetBundleData.Instance.GetComponentInChildren<UILabel>(true);
		Check(GameExtention.AssetBundleData.IsLoaded, "sprites loaded from the asset host's replacement: progress " + progress.text);
		Check(title.activeSelf, "title shown after the fade; package ad: " + (ActPackage.Calls.Count == 0 ? "none" : string.Join(",", ActPackage.Calls)));

		Console.WriteLine("2. GameStart fades to Stage01");
		home.GameStart();
		// WaitStage steps up to 60 seconds until Stage01 is active, its manager is initialised and
		// no fade is running.
		Check(Scenes.WaitStage("Stage01"), "Stage01 started, UI merged: " + SceneMerge.GetScene("UI").isLoaded);
		var manager = Scenes.Manager;
		Check(manager.GetBgObj.GetBg("部屋", "01").activeSelf, "room view " + manager.GetBgObj.GetLocationName + "/01 shown");
		Check(Scenes.UI.ToolBar.Bottombar.IsActive, "bottom toolbar shown, input on: " + manager.IsInit);

		Console.WriteLine("3. The mini table and the moon key");
		// Projects the object's world position through the stage camera to a screen point and taps
		// there, so the hit goes through the game's own input code.
		Scenes.TapBg("01", "ミニテーブル");
		var key = manager.GetUpScreen.GetUpObjEvent("ミニテーブル", "St01月の鍵");
		Check(manager.GetUpScreen.GetUpObj("ミニテーブル").IsActive && key.IsActive, "ミニテーブル close-up open with the key");
		Scenes.TapUp("ミニテーブル", "St01月の鍵");
		Check(manager.GetItem.GetItemNames.Contains("月の鍵") && Session.GetBoolean("月の鍵"),
			"item bar: " + string.Join(",", manager.GetItem.GetItemNames));
		Scenes.UI.ToolBar.OnUpClose();
		Scenes.UI.ToolBar.OnUpClose();
		Check(!manager.GetUpScreen.IsActive, "close-ups closed");

		Console.WriteLine("4. To view 05 and through the door");
		// Each press moves one view, so four presses from view 01 reach 05: 02, 03, 04, 05.
		for (int i = 0; i < 4; i++) Scenes.Arrow(true);
		Check(manager.GetBgObj.GetBg("部屋", "05").activeSelf, "arrows moved to " + manager.GetBgObj.GetBgName);
		Scenes.TapBg("05", "脱出ドア");
		var door = manager.GetBgObj.GetBgObjEvent("05", "脱出ドア").GetComponent<Animator>();
		Check(door.GetState() == "ドア開く", "door animation: " + door.GetState());
		// The door's "ドア開く" clip lasts 1 second and sends its event at the end, so 5 seconds
		// leaves room for that clip and what follows it.
		UnityHost.StepUntil(() => Scenes.UI.GetStageClear.IsClear, 5f);
		Check(manager.GetBgObj.GetBg("ステージクリア", "09").activeSelf && Scenes.UI.GetStageClear.IsClear, "ステージクリア/09 and the clear panel shown");
		Check(PlayerPrefs.GetInt("ステージ1_クリア") == 1 && PlayerPrefs.GetInt("ステージ2_解放") == 1,
			"ステージ1_クリア = " + PlayerPrefs.GetInt("ステージ1_クリア") + ", ステージ2_解放 = " + PlayerPrefs.GetInt("ステージ2_解放"));

		Console.WriteLine("5. Retry");
		Scenes.UI.GetStageClear.OnRetry();
		UnityHost.Step(2);
		// The check that Manager differs from the old manager shows a new stage instance, not the
		// one that was already initialised.
		Check(Scenes.WaitStage("Stage01") && Scenes.Manager != manager, "Stage01 reloaded");
		manager = Scenes.Manager;
		Check(!Session.GetBoolean("月の鍵") && manager.GetUpScreen.GetUpObjEvent("ミニテーブル", "St01月の鍵").IsActive,
			"Session cleared, the key is back on the mini table");
		// The door tap below targets view 05, which four left presses from 01 reach only if the
		// arrows wrap: 08, 07, 06, 05.
		for (int i = 0; i < 4; i++) Scenes.Arrow(false);
		Scenes.TapBg("05", "脱出ドア");
		door = manager.GetBgObj.GetBgObjEvent("05", "脱出ドア").GetComponent<Animator>();
		// A null state means the door's animator was never told to play anything.
		Check(door.GetState() == null, "door tapped without the key: nothing opens");

		// Exceptions thrown inside game code while frames were stepped are collected here instead
		// of stopping the run.
		Check(UnityHost.Exceptions.Count == 0, "no exception in the game's code (" + UnityHost.Exceptions.Count + ")");
		Console.WriteLine(failures == 0 ? "done" : failures + " step(s) failed");
		return failures == 0 ? 0 : 1;
	}
}
