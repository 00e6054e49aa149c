/*
 * Shows download progress. ProgressUpdate turns a step and a total into a fraction shown by a
 * label and a fill sprite, and ProgressEnd hides the body after waittime seconds.
 */
using UnityEngine;
using System.Collections;
using GameExtention;

namespace GameExtention
{
	public class DLProgressBar : MonoBehaviour {

		[SerializeField]
		private GameObject body;
		[SerializeField]
		private UILabel progresslabel;
		[SerializeField]
		private UIBasicSprite progressbar;
		[SerializeField,MyRange(0,1f)]
		private float waittime = 0.25f;

		//DLProgressBarが有効がどうか
		public bool IsActive{get{return body.activeSelf;}set{body.SetActive(value);}}
		//引数に渡した値に更新する
		public void ProgressUpdate(int count,int maxcount)
		{
			// count is zero-based: with maxcount 5, steps 0 to 4 give 0, 0.25, 0.5, 0.75 and 1. A
			// maxcount of 0 or 1 shows full at once.
			float nowprogress = maxcount > 1 ? (float)count / (maxcount - 1) : 1f;
			
			if(progresslabel != null)
				progresslabel.text = nowprogress.ToString("0.00%");
			
			if(progressbar != null)
				progressbar.fillAmount = nowprogress;
		}

		/** 指定時間待ってから自信を消す
		  */
		public Coroutine ProgressEnd()
		{
			return StartCoroutine(IProgressEnd());
		}
		IEnumerator IProgressEnd()
		{
			yield return new WaitForSeconds(waittime);
			
			IsActive = false;
		}
	}
}
