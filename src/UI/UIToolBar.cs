/*
 * Runs the in-stage toolbar: the top bar with the stage number and location name, and the bottom
 * bar whose left and right arrows step through background locations. A dictionary holds the Min
 * and Max location ids from the manager's background object and the current Now index; OnArrow
 * moves Now through ArrowAction, activates that background group and then calls the delegate set
 * with SetBgMoveDelegate. ArrowActionType decides whether the arrows stop at either end (Normal)
 * or wrap around (Loop). Init must be called once before the other methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameExtention;
using UnityEngine;
using Random = UnityEngine.Random;

namespace UI
{
    /// <summary>
    /// ツールバー全体
    /// </summary>
    public class UIToolBar : BaseObject, IUIObject
    {
        #region SerializeField
        [SerializeField]
        private UITopbar topbar;
        public UITopbar Topbar { get { return topbar; } }
        [SerializeField]
        private UIBottombar bottombar;
        public UIBottombar Bottombar { get { return bottombar; } }

        /// <summary>
        /// Loop keeps both arrows showing and wraps Now around; Normal hides any arrow that would
        /// move past Min or Max.
        /// </summary>
        [SerializeField]
        private ArrowActionType arrowactiontype = ArrowActionType.Loop;

        #endregion

        #region privateField
        private BaseGameManager manager;

        /// <summary>
        /// Holds the keys Min, Max and Now, all added in Init; Now is the location index passed to
        /// the background object.
        /// </summary>
        private Dictionary<string, int> bgcounts = new Dictionary<string, int>();

        public delegate void BgMoveDelegate(string bgtag);
        private BgMoveDelegate bgmove_delegate;
        #endregion

        #region method
        public void Init(BaseGameManager _manager)
        {
            this.manager = _manager;
            // Calling Init a second time would throw, since Dictionary.Add rejects keys that
            // already exist.
            bgcounts.Add("Min", manager.GetBgObj.GetLocationMinID());
            bgcounts.Add("Max", manager.GetBgObj.GetLocationMaxID());

            var grouplist = manager.GetBgObj.GroupList;
            // If no background group is active, the first group is turned on.
            if (grouplist.Count(bgobj => bgobj.CacheGameObject.activeSelf) == 0)
                grouplist[0].CacheGameObject.SetActive(true);

            // Now starts at 0, not at Min.
            bgcounts.Add("Now", 0);

            // On screens taller than 960 pixels, the bottom bar's AnchorHeight grows by the saved
            // toolpos value, or by 10 if none is saved.
            if (UnityEngine.Screen.height > 960)
                bottombar.AnchorHeight += PlayerPrefs.GetFloat("toolpos", 10f);

            // A scene named Stage03 shows 03 in the top bar, and the location name starts empty.
            string stagenumber = SceneMerge.GetActiveSceneName().Replace("Stage", string.Empty);
            topbar.Init(stagenumber, string.Empty);
            bottombar.Init();

            BottombarActiveSwitch();
        }

        /// <summary>
        /// In Normal mode with Min 0 and Max 3, only the right arrow shows at Now 0 and only the
        /// left arrow shows at Now 3.
        /// </summary>
        private void BottombarActiveSwitch()
        {
            switch (arrowactiontype)
            {
                case ArrowActionType.Normal:
                    {
                        bool left = bgcounts["Now"] > bgcounts["Min"];
                        bool right = bgcounts["Now"] < bgcounts["Max"];

                        bottombar.IsArrowActive(UIBottombar.ArrowType.Left , left);
                        bottombar.IsArrowActive(UIBottombar.ArrowType.Right, right);
                    }
                    break;
                case ArrowActionType.Loop:
                    {
                        bottombar.IsArrowActive(UIBottombar.ArrowType.All, true);
                    } 
                    break;
            }
        }

        /// <summary>
        /// ツールバー有効のアクティブ制御
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isactive"></param>
        public void IsToolBarActive(ToolBarType type, bool isactive)
        {
            // ToolBarType is tested as a flag set, so Top combined with Bottom switches both bars;
            // IconShow is called whenever Top is included, whatever isactive is.
            if (type.HasFlag(ToolBarType.Top))
            {                    
                topbar.IsActive = isactive;

                if (Singleton<AdManager>.Instance != null)
                {
                    Singleton<AdManager>.Instance.IconShow();
                }
            }

            if (type.HasFlag(ToolBarType.Bottom))
            {          
                bottombar.IsActive = isactive;
            }
        }


        /// <summary>
        /// ホーム画面へ遷移
        /// </summary>
        public void OnHome()
        {
            topbar.Home.EventExecute();
        }

        /// <summary>
        /// ステージ選択画面へ遷移
        /// </summary>
        public void OnSelect()
        {        
            topbar.Select.EventExecute();
        }

        /// <summary>
        /// バックグラウンド遷移
        /// </summary>
        /// <param name="arrowobj"></param>
        public void OnArrow(Transform arrowobj)
        {
            AudioController.Play("UI_Btn_Arrow");
            // The tapped arrow is identified by its transform; Now is moved first, so the arrow
            // event receives the stage tag of the new location.
            if (arrowobj == bottombar.LeftArrow.CachedTransform)
            {
                ArrowAction(false);
                string bgname = manager.GetBgObj.GetStageTag(bgcounts["Now"]);
                bottombar.LeftArrow.EventExecute(bgname);
            }
            else if (arrowobj == bottombar.RightArrow.CachedTransform) 
            {
                ArrowAction(true);
                string bgname = manager.GetBgObj.GetStageTag(bgcounts["Now"]);
                bottombar.RightArrow.EventExecute(bgname);
            }
           
            // Runs even when the transform matches neither arrow, in which case the current
            // location is applied again.
            manager.GetBgObj.EventGroupActive(bgcounts["Now"]);
            if (bgmove_delegate != null)
                bgmove_delegate(manager.GetBgObj.GetBgName);
        }

        /// <summary>
        /// BG移動後の処理
        /// </summary>
        /// <param name="callback"></param>
        public void SetBgMoveDelegate(BgMoveDelegate callback)
        {
            // Replaces any earlier callback rather than adding to it.
            bgmove_delegate = callback;
        }
        #region ドロップのコールバック

        /// <summary>
        /// アイテム情報欄閉じる
        /// </summary>
        public void OnUpClose()
        {
            AudioController.Play("Item_Up_Close");
            bottombar.UpClose.EventExecute();
        }
        #endregion
        #region カウンター制御
        /// <summary>
        /// Moves Now one step, then keeps it in range according to the current mode.
        /// </summary>
        private void ArrowAction(bool isright)
        {       
            if (isright)
                bgcounts["Now"]++;
            else
                bgcounts["Now"]--;

            switch (arrowactiontype)
            {
                case ArrowActionType.Normal:
                    {
                        var behindarrow = isright ? UIBottombar.ArrowType.Left  : UIBottombar.ArrowType.Right;
                        var aheadarrow = isright ? UIBottombar.ArrowType.Right : UIBottombar.ArrowType.Left;
                        // After any step the arrow pointing back becomes usable again, and
                        // reaching an end clamps Now and hides the arrow pointing further. With
                        // Min 0 and Max 2, going right from 1 gives 2, which hides the right
                        // arrow.
                        bottombar.IsArrowActive(behindarrow, true);

                        if (isright)
                        {
                            if (bgcounts["Now"] >= bgcounts["Max"])
                            {
                                bgcounts["Now"] = bgcounts["Max"];
                                bottombar.IsArrowActive(aheadarrow, false);
                            }
                        }
                        else
                        {
                            if (bgcounts["Now"] <= bgcounts["Min"])
                            {
                                bgcounts["Now"] = bgcounts["Min"];
                                bottombar.IsArrowActive(aheadarrow, false);
                            }
                        }
                    }
                    break;
                case ArrowActionType.Loop:
                   
                    // Loop wraps past either end: with Min 0 and Max 2, going right from 2 gives 0
                    // and going left from 0 gives 2.
                    if (isright)
                    {
                        if (bgcounts["Now"] > bgcounts["Max"])
                        {
                            bgcounts["Now"] = bgcounts["Min"];
                        }
                    }
                    else
                    {
                        if (bgcounts["Now"] < bgcounts["Min"])
                        {
                            bgcounts["Now"] = bgcounts["Max"];
                        }
                    }
                    break;
            }
        }
        #endregion
        #region UIActive制御
        public void JoyStickActive(bool isactive)
        {
            Bottombar.JoyStick.IsActive = isactive;
        }
             
        /// <summary>
        /// 上画面が開いているボタンのアクティブ制御
        /// </summary>
        /// <param name="isactive"></param>
        public void SetBgUpActive(bool isactive)
        {
            // The first argument is always false, and isactive is passed as the second.
            Bottombar.BgUpClose.SetActive(false, isactive);
        }

        /// <summary>
        /// 上画面閉じボタン
        /// </summary>
        public void OnBgUpClose()
        {
            AudioController.Play("Item_Up_Close");
            Bottombar.BgUpClose.EventExecute();
        }

        /// <summary>
        /// 上画面閉じボタンのイベントをセットする
        /// </summary>
        /// <param name="callback"></param>
        public void SetBgUpCloseEvent(EventDelegate.Callback callback)
        {
            Bottombar.BgUpClose.SetEvent(callback);
        }
        #endregion

        public void SetLocation(string bgname)
        {
            topbar.BgNameLabel = bgname;
        }  

        #endregion
    }
}
