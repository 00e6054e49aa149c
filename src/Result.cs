/*
 * Drives the result screen. Start releases the fade lock and waits until the fade ends. The
 * buttons either record a review choice in PlayerPrefs or play a click sound and then fade to the
 * Home or Select scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class Result : MonoBehaviour
{
	/*
	 * SerializeField vars and methods
	 */
	#region SerializeField vars and methods
	[SerializeField]
	private GameObject review_buttons;
	#endregion

	IEnumerator Start()
	{
		CameraFade.IsFadeLock = false;
		yield return new WaitWhile (()=>CameraFade.IsActive);
	}

	public void OnReview()
	{
		// Stores 1 under the review key and opens the URL saved under reviewurl. This handler does
		// not check CameraFade.IsActive.
		PlayerPrefs.SetInt ("レビュー", 1);
		AdManager.IsExclusion = true;

		review_buttons.SetActive(false);
		Application.OpenURL(PlayerPrefs.GetString("reviewurl"));
	}

	public void OnNotReview()
	{
		if (CameraFade.IsActive)
			return;

		PlayerPrefs.SetInt ("レビュー", 2);
		OnHome ();
	}

	public void OnHome()
	{
		if (CameraFade.IsActive)
			return;

		StartCoroutine(OnButton("Home"));
	}

	public void OnSelect()
	{
		if (CameraFade.IsActive)
			return;

		StartCoroutine(OnButton("Select"));
	}

	private IEnumerator OnButton(string scenename, IEnumerator ienumerator = null)
	{
		AudioObject audio = AudioController.Play ("UI_Btn");
		// Waits for the click sound to finish, or 0.2 seconds when Play returns no object, before
		// locking the fade and changing scene.
		yield return new WaitForSeconds (audio == null ? 0.2f : audio.clipLength);

		CameraFade.IsFadeLock = true;
		yield return CameraFade.Trans (Constans.FadeInterval, scenename);
	}
}
