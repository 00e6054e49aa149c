/*
 * One stage-select button. Init reads the stage number from the object's name and puts it on the
 * label. It also sets whether the button can be tapped and whether the cleared marker shows, from
 * PlayerPrefs flags. OnScene disables every button through the owning UIStageSelect, then fades
 * into that stage's scene after the click sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace UI.StageSelect
{
	public class UISceneLevel : MonoBehaviour
	{
		/*
	 	* public vars and methods
	 	*/
		#region public vars and methods
		public int Number { get; private set; }
		public bool IsColl2D
		{
			get { return coll2d != null && coll2d.enabled; }
			set
			{
				if (coll2d != null)
					coll2d.enabled = value;
			}
		}
		/// <summary>
		/// Reading returns the collider state. Setting it also shows the gray filter when disabled,
		/// so a locked stage is both untappable and grayed.
		/// </summary>
		public bool IsButton	
		{
			get { return IsColl2D; }
			set
			{
				IsColl2D = value;
				grayfilter.SetActive (!value);
			}
		}

		public void Init(UIStageSelect _manager)
		{
			manager = _manager;

			cache_gameobj = gameObject;
			if (coll2d == null)
				coll2d = cache_gameobj.GetComponent<Collider2D> ();

			int number = 0;
			// Removes Stage from the name, so Stage07 gives 7. A name that does not parse leaves
			// 0, and OnScene ignores any Number below 1.
			string numinfo = cache_gameobj.name.Replace ("Stage", string.Empty);
			int.TryParse (numinfo, out number);
			Number = number;
			number_label.text = Number.ToString ();

			string unlock = PublicMethod.StringBuild ("ステージ", Number, "_解放");
			// PlayerPrefs.GetInt returns 0 for a missing key, so a stage without the flag starts
			// locked.
			bool isunlock = PlayerPrefs.GetInt (unlock) == 1;
			IsButton = isunlock;

			string clear = PublicMethod.StringBuild ("ステージ", Number, "_クリア");
			bool isclear = PlayerPrefs.GetInt(clear) == 1;
			option.SetActive (isclear);
		}

		public void OnScene()
		{
			if (Number >= 1 && !CameraFade.IsActive)
			{
				// Turns off every level's collider first, so no other button can start a second
				// transition.
				manager.OnLevelButton ();

				// Number 3 becomes Stage03.
				string scenename = PublicMethod.StringBuild ("Stage", Number.ToString ("d2"));
				StartCoroutine (OnButton (scenename));
			}
		}

		private IEnumerator OnButton(string scenename, IEnumerator ienumerator = null)
		{
			if(Singleton<AdManager>.Instance != null)
				Singleton<AdManager>.Instance.RectangleHide(string.Empty);

			AudioObject audio = AudioController.Play ("UI_Btn");
			yield return new WaitForSeconds (audio == null ? 0.2f : audio.clipLength);

			CameraFade.IsFadeLock = true;
			yield return CameraFade.Trans (0.25f, scenename);
		}
	#endregion

		/*
	 	* SerializeField vars and methods
	 	*/
		#region SerializeField vars and methods
		[SerializeField]
		private UILabel number_label;
		[SerializeField]
		private GameObject grayfilter;
		[SerializeField]
		private GameObject option;
		#endregion

		/*
	 	* protected vars and methods
	 	*/
		#region protected vars and methods
		#endregion

		/*
	 	* private vars and methods
	 	*/
		#region private vars and methods
		private UIStageSelect manager;
		private Collider2D coll2d;
		private GameObject cache_gameobj;
		#endregion
	}
}
