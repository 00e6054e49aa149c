/*
 * Runs stage 14 as a chain of items. The bottle is opened with the opener and gives the driver
 * core. The core and the handle combine into the driver, the driver opens the clear box, and the
 * moon key inside opens the escape door. Each animation step takes a UI lock that its
 * animation-end callback later releases. For the bottle this happens after a 0.5 s delay. For the
 * clear box it happens on the third end event, counted by eventcount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameExtention;
using EscapeSystem;

///<summary>
///メインクラス
///シナリオ<第13話>FixMoon
///</summary>

public class GameStage14 : BaseGameManager
{
	private BgObjEvent bgclearbox;
	private BgObjEvent bgkey;
	private Up3DObj bottle;
	private Up3DObjEvent item_key;
	private Up3DObjEvent item_driverhandle;
	private Up3DObjEvent item_bottle;
	private Up3DObjEvent item_opener;
	private Up3DObjEvent clearbox;
	/// <summary>
	/// Counts ClearBoxAnimaEnd calls; it is never reset.
	/// </summary>
	private int eventcount;

	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());

		bgclearbox = GetBgObj.GetBgObjEvent("07","クリアボックス");
		bgkey = GetBgObj.GetBgObjEvent("07", "鍵");

		item_key = GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "月の鍵");

		bottle = GetUpScreen.GetUpObj("ボトル");
		bottle.SetAnimationEvent(BottleAnimaEnd);

		item_driverhandle = GetUpScreen.GetUpObjEvent("キッチン中央", "St14取手");
		item_bottle = GetUpScreen.GetUpObjEvent("冷蔵庫", "St14ボトル");
		item_opener = GetUpScreen.GetUpObjEvent("キッチン右", "St14栓抜き");

		clearbox = GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "クリアボックス");
		clearbox.SetAnimationEvent(ClearBoxAnimaEnd);
	}

	protected override IEnumerator IFadeEnd()
	{
		yield return StartCoroutine(base.IFadeEnd());
	}

	protected override void EscapeDoorOpen(bool isfirst = true)
	{
		if (!Session.GetBoolean("月の鍵", false))
			return;

        AudioController.Play("Key_Use");

        GetItem.ItemUsed("月の鍵");
		base.EscapeDoorOpen(true);
	}

	//ドライバーの取手入手
	public void OnGetDriverHandle()
	{
		item_driverhandle.IsActive = false;
		GetItem.ItemGet("St14_item_DriverHands_a", "ドライバーの取手", true);
		GetUpScreen.Show("ドライバーの取手");
	}

	//アイテムボトル入手
	public void OnGetBottle()
	{
		item_bottle.IsActive = false;
		GetItem.ItemGet("St14_item_Bottle_a", "ボトル", true);
		GetUpScreen.Show("ボトル");
	}

	//栓抜き入手
	public void OnGetOpener()
	{
		item_opener.IsActive = false;
		GetItem.ItemGet("St14_item_Opener_a", "栓抜き", true);
		GetUpScreen.Show("栓抜き");
	}

	//アイテム拡大・ボトル
	public void OnUpBottle()
	{
		if (!Session.GetBoolean("栓抜き", false))
			return;

		AudioController.Play("St14_Cork");
		UpLockActive(true);
		// The bottle's rotation is reset to identity before the opening animation plays.
		bottle.LocalRotation = Quaternion.identity;
		GetItem.ItemUsed("栓抜き");
		bottle.AnimationPlay(0, "開ける");
	}

	void BottleAnimaEnd()
	{
		// After a 0.5 s wait, the bottle is swapped for the driver core and shown, and the lock is
		// released one frame later.
		CoroutineCommon.CallWaitForSeconds(0.5f, () =>
		{
			GetItem.ItemUsed("ボトル");
			GetItem.ItemGet("St14_item_DriverMetal_a", "ドライバーの芯", true);
			GetUpScreen.Show("ドライバーの芯");
			GetUpScreen.SelectShow("ドライバーの芯");
			CoroutineCommon.CallWaitForOneFrame(() =>
			{
				UpLockActive(false);
			});
		});
	}

	//ドライバー入手
	public void OnGetDriver()
	{
		// Both the handle flag and the core flag are required before the two combine.
		if (!Session.GetBoolean("ドライバーの取手", false) || !Session.GetBoolean("ドライバーの芯", false))
			return;

		AudioController.Play("St14_joint");
		GetItem.ItemUsed("ドライバーの取手", "ドライバーの芯");
		GetItem.ItemGet("St14_item_Driver_a", "ドライバー", true);
		GetUpScreen.Show("ドライバー");
		GetUpScreen.SelectShow("ドライバー");
	}

	//クリアボックス拡大・クリアボックス
	public void OnClearBox()
	{
		if (!Session.GetBoolean("ドライバー", false))
			return;

		UpLockActive(true);
		GetItem.ItemUsed("ドライバー");
		clearbox.AnimationPlay(0, "開ける");
	}

	void ClearBoxAnimaEnd()
	{
		eventcount++;
		// Calls 1 and 2 only play the bolt sound; call 3 and any later call disable the collider,
		// hide the background box and release the lock taken in OnClearBox.
		if (eventcount <= 2)
		{
			AudioController.Play("St03_BoltUp");
		}
		else
		{
			clearbox.GetColl.enabled = false;
			bgclearbox.IsActive = false;
			UpLockActive(false);
		}
	}

	//アイテム月の鍵入手
	public void OnGetMoonKey()
	{
		// The key is hidden in the clear box close-up, on background 07 and on the table close-up.
		clearbox.IsActive = false;
		bgkey.IsActive = false;
		item_key.IsActive = false;
		GetItem.ItemGet("St01_item_key", "月の鍵", true);
		GetUpScreen.Show("月の鍵");
		GetUpScreen.SelectShow("月の鍵");
	}
}
