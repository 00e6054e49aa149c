/*
 * Runs one escape stage in which the player fills the humidifier and enters a five-digit code.
 * IInit caches the background and up-screen objects and registers TenkeyEvent with the keypad.
 * Using the bottle on the humidifier switches its lamps and shows condensation in three background
 * views. A correct code sets "正解", which EscapeDoorOpen requires before the door opens.
 */
using EscapeSystem;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStage23 : BaseGameManager
{
    List<BgObjEvent> dewcondensations = new List<BgObjEvent>();
    BgObjEvent bg_calendar;

    Up3DObjEvent item_watwerbottle;
    Up3DObjEvent item_calendar;
    Up3DObjEvent watwerbottle;

    TextureTenkey tenkey;
    List<Up3DObjEvent> hints = new List<Up3DObjEvent>();
    List<Up3DObjEvent> humidifierlamps = new List<Up3DObjEvent>();

    /// <summary>
    /// The key sequence that TenkeyEvent compares against.
    /// </summary>
    List<int> answers = new List<int>() { 1, 6, 0, 4, 5 };

    protected override IEnumerator IInit()
    {
        yield return StartCoroutine(base.IInit());

        dewcondensations.Add(GetBgObj.GetBgObjEvent("01", "結露"));
        dewcondensations.Add(GetBgObj.GetBgObjEvent("02", "結露"));
        dewcondensations.Add(GetBgObj.GetBgObjEvent("08", "結露"));

        bg_calendar = GetBgObj.GetBgObjEvent("07", "カレンダー");

        item_watwerbottle = GetUpScreen.GetUpObjEvent("冷蔵庫", "ペットボトル");
        item_calendar = GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "カレンダー");
        watwerbottle = GetUpScreen.GetUpObjEvent("加湿器", "給水");
        tenkey = GetUpScreen.GetUpObjComponent<TextureTenkey>("テンキー");
        tenkey.SetEvent(TenkeyEvent);

        humidifierlamps.Add(GetUpScreen.GetUpObjEvent("加湿器", "水不足"));
        humidifierlamps.Add(GetUpScreen.GetUpObjEvent("加湿器", "水満タン"));
    }

    protected override IEnumerator IFadeEnd()
    {
        yield return StartCoroutine(base.IFadeEnd());
    }

    protected override void EscapeDoorOpen(bool isfirst = true)
    {
        // The door stays shut until the code has been entered correctly.
        if (!Session.GetBoolean("正解"))
            return;

        base.EscapeDoorOpen();
    }

    public void OnGetWaterBottle()
    {
        item_watwerbottle.IsActive = false;

        GetItem.ItemGet("St23_Item_Bottle_a", "ペットボトル");
        GetUpScreen.Show("ペットボトル");
    }

    public void OnGetCalendar()
    {
        bg_calendar.IsActive = false;
        item_calendar.IsActive = false;

        GetItem.ItemGet("St23_Item_Calender", "カレンダー");
        GetUpScreen.Show("カレンダー");
    }

    public void OnHumidifier()
    {
        GetUpScreen.Show("加湿器");
    }

    public void OnWaterSupply()
    {
        // Does nothing unless the bottle is held, so the water can be supplied only once the
        // bottle has been picked up.
        if (!Session.GetBoolean("ペットボトル"))
            return;

        AudioController.Play("St20_House_Open");
        // Index 0 is the "水不足" lamp and index 1 the "水満タン" lamp, in the order IInit added them.
        humidifierlamps[0].IsActive = false;
        humidifierlamps[1].IsActive = true;
        GetItem.ItemUsed("ペットボトル");
        watwerbottle.IsActive = true;
        GetUpScreen.SelectShow("加湿器");

        // Shows condensation in backgrounds 01, 02 and 08.
        dewcondensations.ForEach(dewcondensation =>
        {
            dewcondensation.IsActive = true;
        });
    }

    public void OnTenKey()
    {
        GetUpScreen.Show("テンキー");
    }

    private void TenkeyEvent(List<int> pushedkeys)
    {
        // Once solved, later inputs are ignored and the green lamp stays lit.
        if (Session.GetBoolean("正解"))
            return;

        // A wrong sequence only flashes the red lamp and returns.
        if (!pushedkeys.ListEqual(answers))
        {
            StartCoroutine(tenkey.ITenkeyLampActive(Tenkey.TenkeyLamp.Red));
            return;
        }

        Session.SetBoolean("正解", true);
        tenkey.SetLampActive(Tenkey.TenkeyLamp.Green, true);
        // Input is locked while the green lamp shows for 0.5 seconds and the screens close. It is
        // unlocked one frame after AllClose.
        UpLockActive(true);

        CoroutineCommon.CallWaitForSeconds(0.5f, () =>
        {
            GetUpScreen.AllClose();
            CoroutineCommon.CallWaitForOneFrame(() =>
            {
                UpLockActive(false);
            });
        });
    }
}
