/*
 * Drives the in-game menu: opening and closing the menu panel, a nested hint view that switches
 * between hint and answer text, and the ad slots and button callbacks tied to each state. Init
 * must run first, since it stores the game manager that the handlers use, reads the stage id and
 * starts a coroutine that downloads that stage's hint and answer text into the hint view. OnMenu,
 * OnHint and OnAnswer step forward through menu, hint and answer, and OnBack steps back one level
 * from whichever is showing. Each On handler returns at once while CameraFade.IsActive is true.
 */
using System;
using System.Collections;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// ゲーム中のメニュー用UI
    /// </summary>
    public class UIMenu : MonoBehaviour, IUIObject
    {
        #region SerializeField
        [SerializeField]
        private GameObject body;
        [SerializeField]
        private Button button;

        [SerializeField]
        private UILabel hintlabel;
        [SerializeField]
        private UILabel infolabel;

        [SerializeField]
        private UILabel stagenumber_label;

        /// <summary>
        /// Hint and answer sub-panel; its isanswewr flag records whether the answer, rather than
        /// the hint, is showing, and that flag decides what OnBack does.
        /// </summary>
        [SerializeField]
        private HintView hintview;
        [Serializable]
        private class HintView
        {
            public GameObject editor_button;

            public GameObject body;

            public UIScrollView scrollview;
            public UIScrollBar scrollbar;
            public UICenterOnChild center;

            public UILabel hintlabel;
            public UILabel infolabel;

            public bool isanswewr;
            /// <summary>
            /// Set by IHintDL after a successful download; OnHint and OnBack display hinttext and
            /// OnAnswer displays answertext.
            /// </summary>
            public string hinttext;
            public string answertext;

            /// <summary>
            /// Shows or hides the panel body and the hint label's object together, while the getter
            /// reads only the body.
            /// </summary>
            public bool IsActive
            {
                get { return body.activeSelf; }
                set 
                { 
                    body.SetActive(value);
                    hintlabel.gameObject.SetActive(value);
                }
            }

            public string Text
            {
                get { return hintlabel.text; }
                // Sets the label, lets it grow in height to fit the text and refits its collider,
                // then picks a layout: if the scroll view's visible height exceeds the label
                // height the text fits, so it is centered with UICenterOnChild enabled; otherwise
                // the content pivots to the top so long text starts at its first line and can
                // scroll. For a 400-high view, a 250-high label is centered and a 600-high label
                // is top-aligned.
                set
                {
                    hintlabel.text = value; 
                    hintlabel.overflowMethod = UILabel.Overflow.ResizeHeight;
                    hintlabel.ResizeCollider();
                    
                    if (scrollview.panel.GetViewSize().y > hintlabel.height)
                    {
                        center.enabled = true;
                        scrollview.contentPivot = UIWidget.Pivot.Center;
                        scrollview.ResetPosition();
                        center.Recenter();
                    }
                    else
                    {
                        center.enabled = false;
                        scrollview.contentPivot = UIWidget.Pivot.Top;
                        scrollview.ResetPosition();
                    }
                }
            }

            /// <summary>
            /// Ends up showing answertext when isanswewr is set, otherwise hinttext; the hint is
            /// assigned first in both cases.
            /// </summary>
            public void TextUpdate()
            {
                Text = hinttext;
                if (isanswewr) Text = answertext;
            }
        }
        #endregion

        #region private
        /// <summary>
        /// Serialized references to the menu's buttons; the On handlers run their events and the
        /// Set*Event methods attach callbacks to them.
        /// </summary>
        [Serializable]
        private struct Button
        {
            public ButtonObj home;
            public ButtonObj stageselect;
            public ButtonObj back;
            public ButtonObj hint;
            public ButtonObj answer;
        }
        #endregion

        #region privateField
        private BaseGameManager manager;
        /// <summary>
        /// Stage number used for the label and the hint file name; Init replaces it with the active
        /// scene id.
        /// </summary>
        private int stageid = 1;
        #endregion
        #region property
        /// <summary>
        /// Reads false and ignores writes when body is not assigned.
        /// </summary>
        public bool IsActive
        {
            get { return (body != null) && body.activeSelf; }
            set
            {
                if (body != null)
                    this.body.SetActive(value);
            }
        }
        #endregion

        #region method
        public void Init(BaseGameManager _manager)
        {
            // Must run before any handler, as they all dereference manager; it leaves the menu and
            // hint view hidden and the editor button off.
            this.manager = _manager;
            if (IsActive) IsActive = false;

            stageid = SceneMerge.GetActiveSceneID();
            // The d2 format pads to two digits, so stage 3 shows 03 and stage 12 shows 12.
            stagenumber_label.text = stageid.ToString("d2");

            if (hintview.IsActive) hintview.IsActive = false;
            hintview.editor_button.SetActive(false);

            // The download runs asynchronously, so the hint fields are not filled from it until it
            // completes.
            StartCoroutine(IHintDL());
        }

        private IEnumerator IHintDL()
        {
            // For stage 3 the pieces after the base URL are hint/, stage, 03 and .txt.
            string url = PublicMethod.StringBuild(ServerExamination.BaseURL, "hint/", "stage", stageid.ToString("d2"), ".txt");
            using (var www = new WWW(url))
            {
                // Waits for the request to finish before its error and text are read.
                yield return www;
                try
                {
                    if (www.isDone)
                    {
                        if (String.IsNullOrEmpty(www.error))
                        {
                            // Expects the first line to hold the hint and the second the answer,
                            // each as name=text with ;; standing for a line break; only the part
                            // between the first and second = is kept. For example hint=Go up;;then
                            // left becomes Go up, a newline, then left.
                            string[] lines = www.text.Split('\n');
                            string hinttext = lines[0].Split('=')[1].Replace(";;", "\n");
                            string answertext = lines[1].Split('=')[1].Replace(";;", "\n");

                            hintview.hinttext = hinttext;
                            hintview.answertext = answertext;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A file with fewer than two lines, or a line without =, throws during
                    // parsing; the exception is logged and neither text is changed, since both are
                    // assigned only after both parse.
                    Debug.LogException(ex);
                    yield break;
                }
            }
        }

        /// <summary>
        /// メニュー用のテキスト更新
        /// </summary>
        public void TextUpDate()
        {
           
        }

        /// <summary>
        /// メニュー画面を出す
        /// </summary>
        public void OnMenu()
        {
            // Ignores the tap while a camera fade is running.
            if (CameraFade.IsActive) return; 
            AudioController.Play("UI_Btn");

            // Sets IsColl on the background while the menu is open, and on the upper screen only
            // when that screen is active.
            IsActive = true; manager.GetBgObj.IsColl = true;
            if (manager.GetUpScreen.IsActive) manager.GetUpScreen.IsColl = true;

            // Swaps the banner for the menu rectangle; OnBack reverses this when the menu closes.
            if (Singleton<AdManager>.Instance != null)
            {                       
                Singleton<AdManager>.Instance.RectangleShow("メニュー内レクタングル");
                Singleton<AdManager>.Instance.BannerHide();
            }
        }

        /// <summary>
        /// メニュー画面を閉じる
        /// </summary>
        public void OnBack()
        {
            if (CameraFade.IsActive) return;
            AudioController.Play("UI_Btn");
            
            // Backs out one level: with no hint view it closes the whole menu, from the hint it
            // returns to the menu, and from the answer it returns to the hint.
            if (!hintview.IsActive)
            {
                // Undoes what OnMenu set; the upper screen flag is cleared whenever it is set,
                // whether or not that screen is active.
                IsActive = false; manager.GetBgObj.IsColl = false;
                if (manager.GetUpScreen.IsColl) manager.GetUpScreen.IsColl = false;

                // Runs the callback registered through SetBackEvent.
                if (button.back != null) button.back.EventExecute();

                if (Singleton<AdManager>.Instance != null)
                {
                    Singleton<AdManager>.Instance.BannerShow("上段バナー");
                    Singleton<AdManager>.Instance.BannerShow("下段バナー");
                    Singleton<AdManager>.Instance.RectangleHide("メニュー内レクタングル");
                }
            }
            else if (!hintview.isanswewr)
            {
                // Leaves the hint view for the menu; the buttons get SetActive(false, true), the
                // second argument opposite to what OnHint passed, and the rectangle hidden by
                // OnHint is shown again.
                hintview.IsActive = false;
                button.home.SetActive(false, true); button.stageselect.SetActive(false, true); button.hint.SetActive(false, true);

                if (Singleton<AdManager>.Instance != null)
                    Singleton<AdManager>.Instance.RectangleShow("メニュー内レクタングル");
            }
            else
            {
                // Returns from the answer to the hint, clearing isanswewr so the next OnBack
                // leaves the hint view.
                hintview.infolabel.text = "ヒント";
                hintview.isanswewr = false;
                hintview.Text = hintview.hinttext;
                button.answer.SetActive(false, true);
            }
        }

        /// <summary>
        /// ホーム画面へ遷移
        /// </summary>
        public void OnHome()
        {
            if (CameraFade.IsActive) return;       
            // Runs the callback from SetHomeEvent; unlike OnMenu, OnBack, OnHint and OnAnswer, no
            // button sound is played here or in OnSelect.
            if(button.home != null) button.home.EventExecute();
        }

        /// <summary>
        /// ステージ選択画面へ遷移
        /// </summary>
        public void OnSelect()
        {     
            if (CameraFade.IsActive) return;      
            if(button.stageselect != null) button.stageselect.EventExecute(); 
        }

        /// <summary>
        /// ヒント画面開く
        /// </summary>
        public void OnHint()
        {
            if (CameraFade.IsActive) return;
            AudioController.Play("UI_Btn");

            // Hides the menu rectangle while the hint view is open.
            if (Singleton<AdManager>.Instance != null)
            {
                Singleton<AdManager>.Instance.RectangleHide("メニュー内レクタングル");
            }

            hintview.infolabel.text = "ヒント";
            button.home.SetActive(false, false); button.stageselect.SetActive(false, false); button.hint.SetActive(false, false);
            hintview.IsActive = true; 
            // The hint text is shown here regardless of isanswewr.
            hintview.Text = hintview.hinttext;
            if (button.hint != null)
            {          
                button.hint.EventExecute();
            }
        }
        
        /// <summary>
        /// 答え画面開く
        /// </summary>
        public void OnAnswer()
        {
            if (CameraFade.IsActive) return;
            AudioController.Play("UI_Btn");

            hintview.infolabel.text = "答え";

            // Setting isanswewr makes the next OnBack return to the hint instead of closing the
            // view.
            hintview.isanswewr = true;
            hintview.Text = hintview.answertext;
            button.answer.SetActive(false, false);
            if (button.answer != null)
            {
                button.answer.EventExecute();
            }
        }

        /// <summary>
        /// 戻るボタンのイベントをセットする
        /// </summary>
        /// <param name="callback"></param>
        public void SetBackEvent(EventDelegate.Callback callback)
        {
            // Each Set*Event method hands the callback to the matching ButtonObj and skips a
            // button that is not assigned.
            if (button.back != null) button.back.SetEvent(callback);
        }

        /// <summary>
        /// ホームボタンのイベントをセットする
        /// </summary>
        /// <param name="callback"></param>
        public void SetHomeEvent(EventDelegate.Callback callback)
        {
            if (button.home != null) button.home.SetEvent(callback);
        }

        /// <summary>
        /// ステージセレクトボタンのイベントをセットする
        /// </summary>
        /// <param name="callback"></param>
        public void SetSelectEvent(EventDelegate.Callback callback)
        {
            if (button.stageselect != null) button.stageselect.SetEvent(callback);
        }

        /// <summary>
        /// ヒントボタンのイベントをセットする
        /// </summary>
        /// <param name="callback"></param>
        public void SetHintEvent(EventDelegate.Callback callback)
        {
            if (button.hint != null) button.hint.SetEvent(callback);
        }

        /// <summary>
        /// 答えボタンのイベントをセットする
        /// </summary>
        /// <param name="callback"></param>
        public void SetAnswerEvent(EventDelegate.Callback callback)
        {
            if (button.answer != null) button.answer.SetEvent(callback);
        }
        #endregion
    }
}
