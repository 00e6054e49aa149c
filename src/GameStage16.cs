/*
 * Manages a table-setting puzzle and a keypad code. Four suited dishes are collected in the
 * kitchen and placed on four suited mats in a top-down table view. When each mat holds its own
 * suit, the background table set appears and dish handling locks. Close events are intercepted so
 * that closing a dish or the table view returns to the table, with a sub camera posed from
 * serialized data. Every collected dish is logged in iteminfos so it can be given back if the
 * table is left unfinished. A separate keypad sets the "正解" flag that gates the escape door.
 */
using ConstVariable;
using EscapeSystem;
using GameExtention;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stage16 : ゲームマネージャー
/// </summary>
public class GameStage16 : BaseGameManager
{
    /// <summary>
    /// テーブルセット設置のカメラデータ
    /// </summary>
    [SerializeField]
    Up3DObj.CameraData tableset_camera;
    /// <summary>
    /// BGオブジェクトのテーブルセット
    /// </summary>
    BgObjEvent bg_tableset;
    /// <summary>
    /// BGオブジェクトのハートの皿
    /// </summary>
    BgObjEvent bg_heartdish;
    /// <summary>
    /// テーブルセットの設置場所
    /// </summary>
    Up3DObj uptable;
    /// <summary>
    /// 皿アイテムのリスト
    /// </summary>
    List<Up3DObjEvent> itemdishs = new List<Up3DObjEvent>();
    /// <summary>
    /// 皿の親
    /// </summary>
    private Transform dishparent;
    /// <summary>
    /// 皿のリスト
    /// </summary>
    List<Up3DObjEvent> dishs = new List<Up3DObjEvent>();
    /// <summary>
    /// 皿を置く場所
    /// </summary>
    List<Up3DObjEvent> dishpoints = new List<Up3DObjEvent>();
    /// <summary>
    /// テーブルセットの終了
    /// </summary>
    Up3DObjEvent tablesetover;
    /// <summary>
    /// テンキー
    /// </summary>
    TextureTenkey tenkey;
    /// <summary>
    /// 正解の押されたキー
    /// </summary>
    List<int> answers = new List<int> { 0, 2, 3, 1 };
    /// <summary>
    /// 初期化処理で3Dカメラのオブジェクト
    /// </summary>
    private Transform init_obj3d_camera;
    /// <summary>
    /// ゲットしたアイテム情報
    /// </summary>
    List<ItemInfo> iteminfos = new List<ItemInfo>();
    /// <summary>
    /// Expected eventtag of the dish on each mat, in the same index order as dishpoints: mat 0
    /// needs the heart dish, mat 3 the diamond dish.
    /// </summary>
    List<string> dishanswers = new List<string>
    {
        "ハートの皿",
        "スペードの皿",
        "クローバーの皿",
        "ダイヤの皿",
    };

    /// <summary>
    /// 初期化
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator IInit()
    {
        yield return StartCoroutine(base.IInit());

        // The controller's transform is cached so OnTableSetOver can re-parent the sub camera back
        // under it.
        init_obj3d_camera = GetCameraCon.transform;
        bg_tableset = GetBgObj.GetBgObjEvent("07", "テーブルセット");
        bg_heartdish = GetBgObj.GetBgObjEvent("03", "ハートの皿");
        uptable = GetUpScreen.GetUpObj("テーブルの俯瞰");
        tablesetover = GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "テーブルセットの俯瞰");
        itemdishs.Add(GetUpScreen.GetUpObjEvent("キッチン中央", "ハートの皿"));
        itemdishs.Add(GetUpScreen.GetUpObjEvent("キッチン上", "スペードの皿"));
        itemdishs.Add(GetUpScreen.GetUpObjEvent("キッチン左", "クローバーの皿"));
        itemdishs.Add(GetUpScreen.GetUpObjEvent("キッチン中央", "ダイヤの皿"));
        dishs.Add(GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "ハートの皿"));
        dishs.Add(GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "スペードの皿"));
        dishs.Add(GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "クローバーの皿"));
        dishs.Add(GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "ダイヤの皿"));
        dishpoints.Add(GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "ハートのマット"));
        dishpoints.Add(GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "スペードのマット"));
        dishpoints.Add(GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "クローバーのマット"));
        dishpoints.Add(GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "ダイヤのマット"));
        // The table dishes' original parent is kept so that removed or reset dishes can be moved
        // back off the mats.
        dishparent = dishs[0].Parent;
        tenkey = GetUpScreen.GetUpObjComponent<TextureTenkey>("テンキー");
        // Every keypad submission is routed to TenkeyEvent.
        tenkey.SetEvent(TenkeyEvent);
    }

    /// <summary>
    /// 画面遷移終了
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator IFadeEnd()
    {
        yield return StartCoroutine(base.IFadeEnd());
    }

    /// <summary>
    /// エスケープドア解錠
    /// </summary>
    /// <param name="isfirst"></param>
    protected override void EscapeDoorOpen(bool isfirst = true)
    {
        // The door is gated only by the keypad flag. No item is consumed.
        if (!Session.GetBoolean("正解", false))
        {
            return;
        }
        base.EscapeDoorOpen(true);
    }

    /// <summary>
    /// 3Dアップの閉じる処理。処理をキャンセルしたい場合のみ使用
    /// </summary>
    /// <param name="upobjtag"></param>
    /// <returns></returns>
    protected override bool UpCloseEvent(string upobjtag)
    {
        // A true result cancels the close, as the base's contract states.
        return BacTableSet(upobjtag);
    }

    /// <summary>
    /// 3Dアップの閉じる処理の後に実行動
    /// </summary>
    /// <param name="upobjtag"></param>
    protected override void UpAllCloseEvent(string upobjtag)
    {
        // This runs after a close has gone through. tablesetover active means the table view was
        // closed outside setting mode.
        if (upobjtag == "テーブルの俯瞰")
        {
            if (tablesetover.IsActive)
            {
                // A completed table is left untouched.
                if (bg_tableset.IsActive)
                {
                    return;
                }
                // Unfinished table: every dish logged in GetDish is removed and given back, and
                // all table dishes go back under dishparent and are hidden. For example, with
                // heart and spade on mats and diamond in hand, all three end up in hand.
                GetItem.ItemUsed(iteminfos);
                GetItem.ItemGet(iteminfos, true);
                dishs.ForEach((Up3DObjEvent dish) => { dish.Parent = dishparent; dish.IsActive = false; });
            }
            else
            {
                // Otherwise the view is reopened with tablesetover active.
                tablesetover.IsActive = true;
                GetUpScreen.Show("テーブルの俯瞰");
            }
        }
    }

    /// <summary>
    /// テーブルセットの終わり
    /// </summary>
    /// <param name="upobjtag"></param>
    /// <returns></returns>
    bool BacTableSet(string upobjtag)
    {
        // Closing a dish close-up while in setting mode goes back to the table view with the
        // camera re-posed, instead of closing.
        if (upobjtag.MultipleContains("ハート", "スペード", "クローバー", "ダイヤ"))
        {
            if (!tablesetover.IsActive)
            {
                GetUpScreen.Show("テーブルの俯瞰");
                OnTableSetOver();
                return true;
            }
        }
        else if (upobjtag == "テーブルの俯瞰" && !tablesetover.IsActive)
        {
            // Closing the table view in setting mode leaves that mode and reshows the view, so a
            // second close is needed to leave.
            tablesetover.IsActive = true;
            GetUpScreen.Show("テーブルの俯瞰");
            return true;
        }
        return false;
    }

    /// <summary>
    /// テーブルセットの終わり
    /// </summary>
    public void OnTableSetOver()
    {
        // An inactive tablesetover is the marker that BacTableSet and UpAllCloseEvent read as
        // setting mode.
        tablesetover.IsActive = false;
        // The sub camera is parented to the table just long enough to apply the serialized local
        // position, rotation and FOV relative to it. It is then moved back under the cached
        // controller transform.
        GetCameraCon.GetSubCamera.Parent = uptable.CacheTransform;
        GetCameraCon.GetSubCamera.LocalPosition = tableset_camera.GetPosition;
        GetCameraCon.GetSubCamera.LocalRotation = tableset_camera.GetQuaternion;
        GetCameraCon.GetSubCamera.FOV = tableset_camera.GetFOV;
        GetCameraCon.GetSubCamera.Parent = init_obj3d_camera;

    }

    /// <summary>
    /// ハートの皿ゲット
    /// </summary>
    public void OnGetHeartDish()
    {
        // Only the heart dish also has a background object to hide.
        bg_heartdish.IsActive = false;
        GetDish(0, "St16_item_HeartDish_a", "ハートの皿");
    }

    /// <summary>
    /// スペードの皿ゲット
    /// </summary>
    public void OnGetSpadeDish()
    {
        GetDish(1, "St16_item_SpeardDish_a", "スペードの皿");
    }

    /// <summary>
    /// クローバーの皿ゲット
    /// </summary>
    public void OnGetCloverDish()
    {
        GetDish(2, "St16_item_KroberDish_a", "クローバーの皿");
    }

    /// <summary>
    /// ダイヤの皿ゲット
    /// </summary>
    public void OnGetDiamondDish()
    {
        GetDish(3, "St16_item_DiaDish_a", "ダイヤの皿");
    }

    /// <summary>
    /// 皿ゲット
    /// </summary>
    /// <param name="index"></param>
    /// <param name="itemname"></param>
    /// <param name="upobjtag"></param>
    void GetDish(int index, string itemname, string upobjtag)
    {
        // Logged so UpAllCloseEvent can hand it back. The session flag is the tag plus "ゲット", e.g.
        // "ハートの皿ゲット".
        iteminfos.Add(new ItemInfo(itemname, upobjtag));
        Session.SetBoolean(PublicMethod.StringBuild(upobjtag, "ゲット"), true);
        itemdishs[index].IsActive = false;
        GetItem.ItemGet(itemname, upobjtag, true);
        GetUpScreen.Show(upobjtag);
    }

    /// <summary>
    /// ハートの置く場所
    /// </summary>
    public void OnHeartMat()
    {
        SetDish(0);
    }

    /// <summary>
    /// スペードの置く場所
    /// </summary>
    public void OnSpadeMat()
    {
        SetDish(1);
    }

    /// <summary>
    /// クローバーの置く場所
    /// </summary>
    public void OnCloverMat()
    {
        SetDish(2);
    }

    /// <summary>
    /// ダイヤの置く場所
    /// </summary>
    public void OnDiamondMat()
    {
        SetDish(3);
    }

    /// <summary>
    /// 皿セット
    /// </summary>
    /// <param name="point"></param>
    void SetDish(int point)
    {
        // Once the table set is complete, mats no longer react.
        if (bg_tableset.IsActive)
        {
            return;
        }
        string itemname = string.Empty;
        int setindex = -1;
        // An empty mat takes a dish from the inventory, and an occupied mat hands its dish back.
        int setcount = dishpoints[point].CacheTransform.childCount;
        if (setcount == 0)
        {
            // The player does not choose the dish: the first one held in heart, spade, clover,
            // diamond order is placed. For example, holding spade and diamond and tapping the
            // clover mat places spade there.
            if (Session.GetBoolean("ハートの皿", false))
            {
                itemname = "ハートの皿";
                setindex = 0;
            }
            else if (Session.GetBoolean("スペードの皿", false))
            {
                itemname = "スペードの皿";
                setindex = 1;
            }
            else if (Session.GetBoolean("クローバーの皿", false))
            {
                itemname = "クローバーの皿";
                setindex = 2;
            }
            else if (Session.GetBoolean("ダイヤの皿", false))
            {
                itemname = "ダイヤの皿";
                setindex = 3;
            }
            // Nothing is held, so the tap is ignored.
            if (setindex == -1)
            {
                return;
            }
            AudioController.Play("St16_Dish");
            dishs[setindex].Parent = dishpoints[point].CacheTransform;
            // Lifts the dish 0.132 units above the mat's origin.
            dishs[setindex].LocalPosition = Vector3.up * 0.132f;
            dishs[setindex].IsActive = true;
            GetItem.ItemUsed(itemname);

            // Reads the first child of each occupied mat in mat order. The list reaches four
            // entries only when all mats are filled.
            List<string> answer = new List<string>();
            for (int i = 0; i < dishpoints.Count; i++)
            {
                if (dishpoints[i].CacheTransform.childCount > 0)
                {
                    Up3DObjEvent obj = dishpoints[i].CacheTransform.GetChild(0).GetComponent<Up3DObjEvent>();
                    if (obj != null)
                    {
                        answer.Add(obj.eventtag);
                    }
                }
            }
            // For example, if mats 0 to 3 hold heart, spade, clover and diamond, the lists match
            // and the table set turns on, which also stops the reset in UpAllCloseEvent.
            if (answer.Count == dishanswers.Count && answer.ListEqual(dishanswers))
            {
                bg_tableset.IsActive = true;
            }
        }
        else
        {
            // The suit is read from the dish's own eventtag to choose the icon and item to return.
            Up3DObjEvent obj = dishpoints[point].CacheTransform.GetChild(0).GetComponent<Up3DObjEvent>();
            if (obj == null)
            {
                return;
            }
            string imgname = string.Empty;
            if (obj.eventtag.Contains("ハート"))
            {
                imgname = "St16_item_HeartDish_a";
                itemname = "ハートの皿";
                setindex = 0;
            }
            else if (obj.eventtag.Contains("スペード"))
            {
                imgname = "St16_item_SpeardDish_a";
                itemname = "スペードの皿";
                setindex = 1;
            }
            else if (obj.eventtag.Contains("クローバー"))
            {
                imgname = "St16_item_KroberDish_a";
                itemname = "クローバーの皿";
                setindex = 2;
            }
            else if (obj.eventtag.Contains("ダイヤ"))
            {
                imgname = "St16_item_DiaDish_a";
                itemname = "ダイヤの皿";
                setindex = 3;
            }
            // The dish leaves the mat and is hidden, so the mat's childCount is zero again.
            dishs[setindex].Parent = dishparent;
            dishs[setindex].IsActive = false;
            GetItem.ItemGet(imgname, itemname, true);
            GetUpScreen.Show(itemname);
        }
    }

    /// <summary>
    /// テンキーを表示
    /// </summary>
    public void OnTenkey()
    {
        GetUpScreen.Show("テンキー");
    }

    /// <summary>
    /// テンキーが押された時のイベント
    /// </summary>
    /// <param name="pushedkeys"></param>
    void TenkeyEvent(List<int> pushedkeys)
    {
        // Input is ignored once the code has been solved.
        if (Session.GetBoolean("正解", false))
        {
            return;
        }
        if (!pushedkeys.ListEqual(answers))
        {
            // A wrong sequence only flashes the red lamp.
            StartCoroutine(tenkey.ITenkeyLampActive(Tenkey.TenkeyLamp.Red));
        }
        else
        {
            Session.SetBoolean("正解", true);
            tenkey.SetLampActive(Tenkey.TenkeyLamp.Green, true);
            // Input stays locked for 0.5 s while the green lamp shows. Then every up view closes
            // and the lock is released one frame later.
            UpLockActive(true);
            CoroutineCommon.CallWaitForSeconds(0.5f, () =>
            {
                GetUpScreen.AllClose();
                CoroutineCommon.CallWaitForOneFrame(() => { UpLockActive(false); });
            });
        }
    }
}
