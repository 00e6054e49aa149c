/*
 * Runs one escape stage: clean the mug with the sponge, open a code box, take the key and use it
 * on the rabbit. IInit caches the objects, registers TenkeyEvent with the box keypad and
 * BoxAnimaEnd with the box animation. The key's collider stays off until the box has opened.
 * EscapeDoorOpen requires the "鍵使った" flag that OnUpRabbit sets.
 */
using EscapeSystem;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStage24 : BaseGameManager
{
    BgObjEvent bg_mugcup;
    BgObjEvent bg_keybox;
    List<Up3DObjEvent> hints = new List<Up3DObjEvent>();
    Up3DObjEvent item_mugcup;
    Up3DObjEvent item_sponge;
    Up3DObjEvent item_key;
    Up3DObj up_box;
    St24Tenkey tenkey;

    /// <summary>
    /// The key sequence that opens the box.
    /// </summary>
    List<int> answers = new List<int>() { 8, 1, 0 };

    protected override IEnumerator IInit()
    {
        yield return StartCoroutine(base.IInit());

        bg_mugcup = GetBgObj.GetBgObjEvent("07", "マグカップ");
        bg_keybox = GetBgObj.GetBgObjEvent("04", "開いた");

        item_mugcup = GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "マグカップ");
        item_sponge = GetUpScreen.GetUpObjEvent("キッチン右", "スポンジ");

        tenkey = GetUpScreen.GetUpObjComponent<St24Tenkey>("箱", "箱テンキー");
        tenkey.SetEvent(TenkeyEvent);
        up_box = GetUpScreen.GetUpObj("箱");
        up_box.SetAnimationEvent(BoxAnimaEnd);
        item_key = GetUpScreen.GetUpObjEvent("箱", "鍵");
        // Keeps the key from being picked up through the closed box.
        item_key.IsColl = false;
    }

    protected override IEnumerator IFadeEnd()
    {
        yield return StartCoroutine(base.IFadeEnd());
    }

    protected override void EscapeDoorOpen(bool isfirst = true)
    {
        if (!Session.GetBoolean("鍵使った"))
            return;

        base.EscapeDoorOpen();
    }

    protected override void UpShowEvent(string upobjtag)
    {
        base.UpShowEvent(upobjtag);

        // Reopening the box view after it was solved plays "開く1", which shows the box open again.
        if (upobjtag == "箱" && Session.GetBoolean("正解"))
        {
            up_box.AnimationPlay(0, "開く1");
        }
    }

    public void OnGetMugCup()
    {
        bg_mugcup.IsActive = false;
        item_mugcup.IsActive = false;

        GetItem.ItemGet("St24_Item_Cup_a", "マグカップ");
        GetUpScreen.Show("マグカップ");
    }

    public void OnGetSponge()
    {
        item_sponge.IsActive = false;

        GetItem.ItemGet("St24_Item_Sponge_a", "スポンジ");
        GetUpScreen.Show("スポンジ");
    }

    public void OnUpMugCup()
    {
        // Both the mug and the sponge must be held.
        if (!Session.GetBoolean("マグカップ") || !Session.GetBoolean("スポンジ"))
            return;

        AudioController.Play("St24_Sponge");
        GetItem.ItemUsed("マグカップ", "スポンジ");
        // Consumes both items and gives the cleaned mug in their place.
        GetItem.ItemGet("St24_Item_Cup_b", "綺麗なマグカップ");

        GetUpScreen.Show("綺麗なマグカップ");
        GetUpScreen.SelectShow("綺麗なマグカップ");
    }

    public void OnKeyBox()
    {
        GetUpScreen.Show("箱");
    }

    private void TenkeyEvent(List<int> pushedkeys)
    {
        // A wrong code is ignored with no lamp or sound, and a correct code is accepted again each
        // time it is entered.
        if (!pushedkeys.ListEqual(answers))
            return;

        AudioController.Play("Tenkey_Open");
        Session.SetBoolean("正解", true);
        // Input stays locked until BoxAnimaEnd runs after the "開く" animation.
        UpLockActive(true);
        up_box.AnimationPlay(0, "開く");
    }

    private void BoxAnimaEnd()
    {
        // Shows the opened box in background "04" and makes the key collectable.
        bg_keybox.IsActive = true;
        item_key.IsColl = true;

        CoroutineCommon.CallWaitForOneFrame(() =>
        {
            UpLockActive(false);
        });
    }

    public void OnGetKey()
    {
        item_key.IsActive = false;

        GetItem.ItemGet("St24_Item_Key", "鍵");
        GetUpScreen.Show("鍵");
    }

    public void OnRabbit()
    {
        GetUpScreen.Show("黄金のうさぎ");
    }

    public void OnUpRabbit()
    {
        // Requires the key to be held.
        if (!Session.GetBoolean("鍵"))
            return;

        AudioController.Play("Key_Use");
        GetItem.ItemUsed("鍵");

        // The 0.25 second wait lets the key sound play before the door flag is set and the screens
        // close. Input is unlocked one frame later.
        CoroutineCommon.CallWaitForSeconds(0.25f, () =>
        {
            Session.SetBoolean("鍵使った", true);
            GetUpScreen.AllClose();

            CoroutineCommon.CallWaitForOneFrame(() =>
            {
                UpLockActive(false);
            });
        });
    }
}
