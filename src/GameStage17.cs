/*
 * Runs a box puzzle. A seven-toggle keypad on the box must match an on/off pattern. When it does,
 * the mini-table and close-up box views play their opening animations, and the end of the close-up
 * animation shows the background box with the key. The moon key, found in two views, can be taken
 * only after that, and it opens the escape door. A dice item can also be picked up here. "正解" in
 * Session records the solved state, so reopened views replay an opened clip.
 */
using ConstVariable;
using EscapeSystem;
using GameExtention;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stage17:GameManager
/// </summary>
public class GameStage17 : BaseGameManager
{
    /// <summary>
    /// BGオブジェクトのリスト
    /// </summary>
    List<BgObjEvent> boxs = new List<BgObjEvent>();
    /// <summary>
    /// BGオブジェクトのダイス
    /// </summary>
    BgObjEvent bg_dice;
    /// <summary>
    /// 上の箱
    /// </summary>
    Up3DObj upbox;
    /// <summary>
    /// ダイスのアイテム
    /// </summary>
    Up3DObjEvent itemdice;
    /// <summary>
    /// 月の鍵のリスト
    /// </summary>
    List<Up3DObjEvent> keys = new List<Up3DObjEvent>();
    /// <summary>
    /// ミニテーブルの箱
    /// </summary>
    Up3DObjEvent minitable_box;
    /// <summary>
    /// テンキー
    /// </summary>
    ToggleTenkey tenkey;

    /// <summary>
    /// 正解の配列
    /// </summary>
    List<int> answers = new List<int> { 1, 0, 1, 0, 1, 1, 0 };
    /// <summary>
    /// 初期化
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator IInit()
    {
        yield return StartCoroutine(base.IInit());
        // Index 0 is the box with the key and index 1 the box without it. OnGetKey and BoxAnimaEnd
        // rely on this order.
        boxs.Add(GetBgObj.GetBgObjEvent("01", "箱(鍵有り)"));
        boxs.Add(GetBgObj.GetBgObjEvent("01", "箱(鍵無し)"));
        bg_dice = GetBgObj.GetBgObjEvent("07", "ダイス");
        upbox = GetUpScreen.GetUpObj("箱");
        // BoxAnimaEnd runs when the close-up box animation ends.
        upbox.SetAnimationEvent(BoxAnimaEnd);
        itemdice = GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "ダイス");
        keys.Add(GetUpScreen.GetUpObjEvent("ミニテーブル", "月の鍵"));
        // The same key appears in two views, and taking it hides both.
        keys.Add(GetUpScreen.GetUpObjEvent("箱", "月の鍵"));
        minitable_box = GetUpScreen.GetUpObjEvent("ミニテーブル", "箱");
        // answers is compared with this keypad's toggle states: 1 on, 0 off, for seven toggles.
        tenkey = GetUpScreen.GetUpObjComponent<ToggleTenkey>("箱", "テンキー");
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
        if (!Session.GetBoolean("月の鍵", false))
        {
            return;
        }
        // The key is consumed with its sound before the base opens the door.
        AudioController.Play("Key_Use");
        GetItem.ItemUsed("月の鍵");
        base.EscapeDoorOpen(true);
    }

    /// <summary>
    /// Json情報から表示するのに関するもの
    /// </summary>
    /// <param name="upobjtag"></param>
    protected override void UpShowEvent(string upobjtag)
    {
        base.UpShowEvent(upobjtag);
        // Before the solve, views open normally. After it, each box view plays "開く2".
        if (!Session.GetBoolean("正解", false))
        {
            return;
        }
        if (upobjtag == "ミニテーブル")
        {
            minitable_box.AnimationPlay(0, "開く2");
        }
        else if (upobjtag == "箱")
        {
            upbox.AnimationPlay(0, "開く2");
        }
    }

    /// <summary>
    /// 月の鍵をゲット
    /// </summary>
    public void OnGetKey()
    {
        // The key can be taken only after BoxAnimaEnd has activated boxs[0], so only after the
        // solve animation.
        if (!boxs[0].IsActive)
        {
            return;
        }
        boxs[1].IsActive = true;
        keys.ForEach((Up3DObjEvent key) => { key.IsActive = false; });
        GetItem.ItemGet("St01_item_key", "月の鍵", true);
        GetUpScreen.Show("月の鍵");
    }

    /// <summary>
    /// ダイスを取得
    /// </summary>
    public void OnGetDice()
    {
        bg_dice.IsActive = false;
        itemdice.IsActive = false;
        GetItem.ItemGet("St17_item_Dice_a", "ダイス", true);
        GetUpScreen.Show("ダイス");
    }

    /// <summary>
    /// 箱
    /// </summary>
    public void OnBox()
    {
        // IsColl is held true while the box view is shown. It is reset after ten times the current
        // frame's deltaTime.
        GetUpScreen.IsColl = true;
        GetUpScreen.Show("箱");
        CoroutineCommon.CallWaitForSeconds(Time.deltaTime * 10, () => { GetUpScreen.IsColl = false; });
    }

    /// <summary>
    /// テンキーが押された時のイベント
    /// </summary>
    /// <param name="pushedkeys"></param>
    void TenkeyEvent(List<int> pushedkeys)
    {
        if (Session.GetBoolean("正解", false))
        {
            return;
        }
        // A non-matching pattern gives no feedback here.
        if (pushedkeys.ListEqual(answers))
        {
            AudioController.Play("Tenkey_Open");
            Session.SetBoolean("正解", true);
            // Keys are disabled and input locked until BoxAnimaEnd. After 0.5 s the colors reset
            // and both opening clips play.
            tenkey.IsKeyActive = false;
            UpLockActive(true);
            CoroutineCommon.CallWaitForSeconds(0.5f, () =>
            {
                tenkey.InitColor();
                minitable_box.AnimationPlay(0, "開く1");
                upbox.AnimationPlay(0, "開く");
            });
        }
    }

    /// <summary>
    /// ボードゲームを表示
    /// </summary>
    public void OnBordGame()
    {
        GetUpScreen.Show("ボードゲーム");
    }

    /// <summary>
    /// 箱
    /// </summary>
    void BoxAnimaEnd()
    {
        // Keypad input is switched off and the box with the key is shown. The lock from
        // TenkeyEvent is released one frame later.
        tenkey.enabled = false;
        boxs[0].IsActive = true;
        CoroutineCommon.CallWaitForOneFrame(() => { UpLockActive(false); });
    }
}
