/*
 * Shows the stage-clear screen and handles its buttons. Init takes the stage number from the
 * active scene name; EventStart logs the clear to the server, saves an unlock flag for the next
 * stage and a clear flag for this one in PlayerPrefs, shows the clear objects and swaps the banner
 * for a rectangle ad. Each button plays a sound, waits for it, then fades to its target scene.
 */
using System.Collections;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// ステージクリア演出
    /// </summary>
    public class UIStageClear : MonoBehaviour, IUIObject
    {
        #region SerializeField
        [SerializeField]
        private GameObject panel;
        [SerializeField]
        private GameObject clearobj;
        #endregion

        #region Private Field
        private BaseGameManager manager;
        private int stageid;
        #endregion

        #region Property
        /// <summary>
        /// The getter reads only clearobj, while the setter toggles the panel and clearobj
        /// together.
        /// </summary>
        public bool IsClear 
        {
            get { return clearobj.activeSelf; }
            set
            {
                panel.SetActive(value);
                clearobj.SetActive(value);
            }
        }
        #endregion

        #region method
        public void Init(BaseGameManager _manager)
        {
            this.manager = _manager;

            // A scene named Stage05 gives 05 and then 5; if parsing fails, stageid becomes 0.
            string stagenname = SceneMerge.GetActiveSceneName().Replace("Stage", string.Empty);
            int.TryParse(stagenname, out stageid);
        }

        public void EventStart()
        {
            ActTransmission.PostData senddata = new ActTransmission.PostData("clearstage", stageid);
            StartCoroutine(ActTransmission.DataTransmission.LogToServer(false, senddata));

            // For stage 5 the unlock key is built with 6 and the clear key with 5; both are set to
            // 1.
            string unlockkey = PublicMethod.StringBuild("ステージ", (stageid + 1), "_解放");
            PlayerPrefs.SetInt(unlockkey, 1);

            string clearkey = PublicMethod.StringBuild("ステージ", stageid, "_クリア");
            PlayerPrefs.SetInt(clearkey, 1);

            IsClear = true;
            if (Singleton<AdManager>.Instance != null)
            {                      
                Singleton<AdManager>.Instance.BannerHide();
                Singleton<AdManager>.Instance.RectangleShow("クリア時レクタングル");
            }
        }

        /// <summary>
        /// ホーム画面へ遷移
        /// </summary>
        public void OnHome()
        {
            if (CameraFade.IsActive) return;
            StartCoroutine(OnButton("Home"));       
        }

        /// <summary>
        /// ステージ選択画面へ遷移
        /// </summary>
        public void OnSelect()
        {
            if (CameraFade.IsActive) return;
            StartCoroutine(OnButton("Select"));        
        }

        /// <summary>
        /// ステージをリトライする
        /// </summary>
        public void OnRetry()
        {
            if (CameraFade.IsActive) return;
            // Retry reloads the current scene by name, while OnNext loads the name returned by
            // NextStageSceneName.
            StartCoroutine(OnButton(SceneMerge.GetActiveSceneName()));        
        }

        /// <summary>
        /// ステージを進める
        /// </summary>
        public void OnNext()
        {
            if (CameraFade.IsActive) return;
            StartCoroutine(OnButton(SceneMerge.NextStageSceneName()));
        }

        private IEnumerator OnButton(string scenename, IEnumerator ienumerator = null)
        {
            if (Singleton<AdManager>.Instance != null) Singleton<AdManager>.Instance.RectangleHide();
            var audio = AudioController.Play("UI_Btn");
            // Waits for the button sound's clip length, or 0.2 seconds if Play returned null,
            // before locking the fade and starting the transition.
            yield return new WaitForSeconds(audio == null ? 0.2f : audio.clipLength);
            CameraFade.IsFadeLock = true;
            yield return CameraFade.Trans(Constans.FadeInterval, scenename);
        }
        #endregion
    }
}
