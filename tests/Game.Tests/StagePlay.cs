using System.Linq;
using EscapeSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>What the stage tests share: a stage loaded, keys pressed, close-ups closed, the door to the clear keys.</summary>
public static class StagePlay
{
	public static BaseGameManager M { get { return Scenes.Manager; } }

	public static BaseGameManager Load(int stage)
	{
		string scene = "Stage" + stage.ToString("d2");
		SceneManager.LoadScene(scene);
		Assert.True(Scenes.WaitStage(scene));
		return M;
	}

	public static Up3DObjEvent UpObj(string closeup, string tag) { return M.GetUpScreen.GetUpObjEvent(closeup, tag); }

	public static void Press(string closeup, params int[] keys)
	{
		foreach (int key in keys)
		{
			var k = UpObj(closeup, "Key" + key);
			k.ButtonDown();
			k.ButtonUp();
			UnityHost.Step();
		}
	}

	/// <summary>Key i+1 pressed counts[i] times (each press turns its dial one step).</summary>
	public static void Dials(string closeup, params int[] counts)
	{
		for (int i = 0; i < counts.Length; i++) Press(closeup, Enumerable.Repeat(i + 1, counts[i]).ToArray());
	}

	public static bool Held(string item) { return Session.GetBoolean(item); }

	/// <summary>Steps until the close-up's tap lock is off again.</summary>
	public static void Unlocked(float seconds = 5f) { Assert.True(UnityHost.StepUntil(() => !M.GetUpScreen.IsColl, seconds)); }

	public static void Close() { for (int i = 0; i < 10 && M.GetUpScreen.IsActive; i++) Scenes.UI.ToolBar.OnUpClose(); }

	/// <summary>Arrows until room view VIEW shows (then a tap on its object).</summary>
	public static void Go(string view)
	{
		for (int i = 0; i < 16 && !M.GetBgObj.GetBg("部屋", view).activeSelf; i++) Scenes.Arrow(i < 8);
	}

	public static void Bg(string view, string tag)
	{
		Go(view);
		Scenes.TapBg(view, tag);
	}

	public static void Door()
	{
		Close();
		Bg("05", "脱出ドア");
	}

	public static void Cleared(int stage)
	{
		Door();
		ClearKeys(stage);
	}

	public static void ClearKeys(int stage)
	{
		Assert.True(UnityHost.StepUntil(() => Scenes.UI.GetStageClear.IsClear, 5f));
		Assert.Equal(1, PlayerPrefs.GetInt("ステージ" + stage + "_クリア"));
		Assert.Equal(1, PlayerPrefs.GetInt("ステージ" + (stage + 1) + "_解放"));
		Assert.Empty(UnityHost.Exceptions);
	}
}
