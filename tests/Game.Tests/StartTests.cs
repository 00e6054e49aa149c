/*
 * Checks the path from the Home title to a playable stage and then through stage 01 to its clear
 * screen. The test classes share static Scenes and UnityHost state, so this assembly-wide setting
 * runs them one at a time.
 */
using System.Linq;
using EscapeSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The title screen, the stage boot and stage 01 from its scene to the clear screen.</summary>
public class StartTests
{
	public StartTests() { Scenes.Setup(); }

	[Fact]
	public void TitleLoadsSpritesAndGameStartFadesToStage01()
	{
		SceneManager.LoadScene("Home");
		var home = Object.FindObjectOfType<Home>();
		var title = home.transform.Find("Title").gameObject;
		// The title only counts as ready once it is active and CameraFade has finished.
		Assert.True(UnityHost.StepUntil(() => title.activeSelf && !CameraFade.IsActive));
		Assert.True(GameExtention.AssetBundleData.IsLoaded);
		// The loader's label shows 100.00% when loading is done, and passing true lets the search
		// reach inactive children.
		Assert.Equal("100.00%", GameExtention.AssetBundleData.Instance.GetComponentInChildren<UILabel>(true).text);

		home.GameStart();
		Assert.True(Scenes.WaitStage("Stage01"));
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void StageBootMergesUIAndShowsTheFirstView()
	{
		SceneManager.LoadScene("Stage01");
		Assert.True(Scenes.WaitStage("Stage01"));
		var manager = Scenes.Manager;
		// Booting a stage loads the UI scene through SceneMerge as well.
		Assert.True(SceneMerge.GetScene("UI").isLoaded);
		Assert.NotNull(manager.GetUIManager);
		Assert.True(manager.GetBgObj.GetBg("部屋", "01").activeSelf);
		Assert.False(manager.GetBgObj.GetBg("部屋", "02").activeSelf);
		Assert.True(Scenes.UI.ToolBar.Bottombar.IsActive);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Stage01FromSceneStartToClear()
	{
		SceneManager.LoadScene("Stage01");
		Assert.True(Scenes.WaitStage("Stage01"));
		var manager = Scenes.Manager;
		Scenes.TapBg("01", "ミニテーブル");
		Scenes.TapUp("ミニテーブル", "St01月の鍵");
		Assert.True(Session.GetBoolean("月の鍵"));
		Assert.Contains("月の鍵", manager.GetItem.GetItemNames);
		Scenes.UI.ToolBar.OnUpClose();
		// Two closes leave the key's close-ups and return to the room view.
		Scenes.UI.ToolBar.OnUpClose();
		// Four presses of Arrow(true) come before the door on background 05 is tapped.
		for (int i = 0; i < 4; i++) Scenes.Arrow(true);
		Scenes.TapBg("05", "脱出ドア");
		Assert.True(UnityHost.StepUntil(() => Scenes.UI.GetStageClear.IsClear, 5f));
		// Clearing stage 1 sets its clear flag and unlocks stage 2 in PlayerPrefs, and it also
		// removes the key from Session.
		Assert.Equal(1, PlayerPrefs.GetInt("ステージ1_クリア"));
		Assert.Equal(1, PlayerPrefs.GetInt("ステージ2_解放"));
		Assert.False(Session.GetBoolean("月の鍵"));
		Assert.Empty(UnityHost.Exceptions);
	}
}
