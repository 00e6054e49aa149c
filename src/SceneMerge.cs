using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene helpers: merges the shared scenes into a stage and reads the stage number from the active
/// scene's name ("Stage05" is stage 5).
/// </summary>
public static class SceneMerge
{
	/// <summary>
	/// Scenes merged additively into every stage.
	/// </summary>
	static readonly string[] mergescenes = { "UI" };

	const string stageprefix = "Stage";

	/// <summary>
	/// Loads each shared scene additively unless it is already loaded; yield on the result to wait
	/// until all of them are in.
	/// </summary>
	public static Coroutine LoadScenes()
	{
		return CoroutineCommon.Run(ILoadScenes());
	}

	static IEnumerator ILoadScenes()
	{
		foreach (string scenename in mergescenes)
		{
			if (GetScene(scenename).isLoaded) continue;
			yield return SceneManager.LoadSceneAsync(scenename, LoadSceneMode.Additive);
		}
	}

	public static Scene GetScene(string scenename)
	{
		return SceneManager.GetSceneByName(scenename);
	}

	public static string GetActiveSceneName()
	{
		return SceneManager.GetActiveScene().name;
	}

	/// <summary>
	/// "Stage05" gives 5; a scene whose name is not "Stage" and a number gives 0.
	/// </summary>
	public static int GetActiveSceneID()
	{
		int id;
		string name = GetActiveSceneName();
		if (!name.StartsWith(stageprefix) || !int.TryParse(name.Substring(stageprefix.Length), out id)) return 0;
		return id;
	}

	/// <summary>
	/// "Stage05" gives "Stage06".
	/// </summary>
	public static string NextStageSceneName()
	{
		return PublicMethod.StringBuild(stageprefix, (GetActiveSceneID() + 1).ToString("d2"));
	}

	/// <summary>
	/// Number of scenes in the build order whose name starts with "Stage".
	/// </summary>
	public static int StageSceneCount()
	{
		int count = 0;
		for (int i = 0; i < SceneManager.sceneCountInBuildSettings; i++)
		{
			string name = Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(i));
			if (name.StartsWith(stageprefix)) count++;
		}
		return count;
	}
}
