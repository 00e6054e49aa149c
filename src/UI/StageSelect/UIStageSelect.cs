/*
 * Builds the stage-select grid. The serialized stage01 button is initialized first. It is then
 * cloned once per further stage counted by SceneMerge, one clone per frame, and the grid is laid
 * out after the last. Start loads sprites and waits for this build before it releases the fade
 * lock and shows an ad. The levels list is what OnLevelButton walks to disable every button.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace UI.StageSelect
{
	public class UIStageSelect : MonoBehaviour
	{
		/*
	 	* public vars and methods
	 	*/
		#region public vars and methods
		#endregion

		/*
	 	* SerializeField vars and methods
	 	*/
		#region SerializeField vars and methods
		[SerializeField]
		private GameObject parent;
		[SerializeField]
		private UISceneLevel stage01;
		[SerializeField]
		private GameExtention.SpriteAssetChange spriteloader;
		#endregion

		/*
	 	* protected vars and methods
	 	*/
		#region protected vars and methods
		private List<UISceneLevel> levels = new List<UISceneLevel>();	// シーンセレクトボタン
		private UIGrid button_grid;

		private void Awake()
		{
			button_grid = parent.GetComponent<UIGrid> ();
		}

		private IEnumerator Start()
		{
			spriteloader.SpriteAssetLoad ();
			yield return StartCoroutine (Init ());

			CameraFade.IsFadeLock = false;

			if (Singleton<AdManager>.Instance != null)
				Singleton<AdManager>.Instance.GoodAdShow ();
		}

		private IEnumerator Init()
		{
			// ステージ1が未設定ならステージ開放
			if (!PlayerPrefs.HasKey ("ステージ1_解放"))
			{
				// Runs only when the key is absent, so stage 1 is open from the first run while
				// later stages depend on saved flags.
				PlayerPrefs.SetInt ("ステージ1_解放", 1);
			}

			stage01.Init (this);
			levels.Add (stage01);

			int count = SceneMerge.StageSceneCount ();
			for (int i = 2; i <= count; i++)
			{
				UISceneLevel level = NGUITools.AddChild (parent, stage01.gameObject).GetComponent<UISceneLevel>();
				// The name is set before Init because Init parses the stage number from it. With a
				// count of 5 the clones are Stage02 to Stage05.
				level.name = PublicMethod.StringBuild ("Stage", i.ToString ("d2"));
				level.Init (this);

				if(!levels.Contains (level))
					levels.Add (level);

				// Creates one clone per frame, spreading the work over several frames.
				yield return null;
			}

			// Lays out the grid once every button exists.
			button_grid.Reposition ();

			yield return null;
		}

		public void OnHome()
		{
			if (CameraFade.IsActive)
				return;

			StartCoroutine (IOnButton("Home"));
		}

		public void OnLevelButton()
		{
			levels.ForEach (level => 
			{
				level.IsColl2D = false;
			});
		}

		private IEnumerator IOnButton(string scenename)
		{
			AudioObject audio = AudioController.Play ("UI_Btn");
			yield return new WaitForSeconds (audio == null ? 0.2f : audio.clipLength);

			CameraFade.IsFadeLock = true;
			yield return CameraFade.Trans (0.25f, scenename);
		}
		#endregion

		/*
	 	* private vars and methods
	 	*/
		#region private vars and methods
		#endregion
	}
}
