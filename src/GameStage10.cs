/*
 * Runs stage 10, where the moon key sits in a closet drawer locked by a texture ten-key, and a
 * sticker goes on the wall flower. IInit registers OnClosetTopDrawer as the handler for the top
 * closet drawer, collects the background states and the three views of the same ten-key, and hooks
 * TenkeyEvent to the TextureTenkey component. Before the puzzle is solved, tapping the drawer
 * opens the ten-key close-up. A correct entry of {1,4,5} sets the session flag "正解", switches
 * every view to its answer look, and then opens the drawer close-up. The escape door needs the
 * moon key and uses it up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameExtention;
using EscapeSystem;

///<summary>
///メインクラス
///シナリオ<第10話>BootUp
///</summary>

public class GameStage10 : BaseGameManager
{
	private List<BgObjEvent> bg02 = new List<BgObjEvent>();
    private List<BgObjEvent> bg06 = new List<BgObjEvent>();
    private BgObjEvent bgsticker;
    private Up3DObjEvent itemkey;
    private Up3DObjEvent itemsticker;
	/// <summary>
	/// These three lists show one ten-key from three viewpoints; in each, index 0 is the unsolved
	/// look and index 1 is the answer look, and TenkeyEvent swaps all three together.
	/// </summary>
	private List<Up3DObjEvent> closet_tenkeys = new List<Up3DObjEvent>();
	private List<Up3DObjEvent> t_closet_tenkeys = new List<Up3DObjEvent>();
	private List<Up3DObjEvent> b_closet_tenkeys = new List<Up3DObjEvent>();
	private TextureTenkey tenkenkey;
	/// <summary>
	/// Compared with the press counts that TextureTenkey passes to TenkeyEvent.
	/// </summary>
	private List<int> answers = new List<int>() { 1, 4, 5 };

	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());

		//イベント設定
		GetCommonMethod.SetEvent("クローゼットの上段引き出し", OnClosetTopDrawer);

		for (int i = 1; i <= 2; i++)
		{
			bg02.Add(GetBgObj.GetBgObjEvent("02", PublicMethod.StringBuild("状態", i)));
		}

		for (int i = 1; i <= 2; i++)
		{
			bg06.Add(GetBgObj.GetBgObjEvent("06", PublicMethod.StringBuild("状態", i)));
		}

		bgsticker = GetBgObj.GetBgObjEvent("04", "ステッカー");
		itemkey = GetUpScreen.GetUpObjEvent("クローゼットの引き出し", "St10月の鍵");
		itemkey.IsActive = true;

		itemsticker = GetUpScreen.GetUpObjEvent("冷蔵庫", "St10ステッカー");
		itemsticker.IsActive = true;

		closet_tenkeys.Add(GetUpScreen.GetUpObjEvent("クローゼット", "St10テンキー"));
		closet_tenkeys.Add(GetUpScreen.GetUpObjEvent("クローゼット", "St10テンキー答え"));
		closet_tenkeys[0].IsActive = true;

		t_closet_tenkeys.Add(GetUpScreen.GetUpObjEvent("クローゼットの扉", "St10テンキー"));
		t_closet_tenkeys.Add(GetUpScreen.GetUpObjEvent("クローゼットの扉", "St10テンキー答え"));
		t_closet_tenkeys[0].IsActive = true;

		b_closet_tenkeys.Add(GetUpScreen.GetUpObjEvent("クローゼットの引き出し", "St10テンキー"));
		b_closet_tenkeys.Add(GetUpScreen.GetUpObjEvent("クローゼットの引き出し", "St10テンキー答え"));
		b_closet_tenkeys[0].IsActive = true;

		tenkenkey = GetUpScreen.GetUpObjComponent<TextureTenkey>("St10テンキー", string.Empty);
		tenkenkey.SetEvent(TenkeyEvent);
	}

	protected override IEnumerator IFadeEnd()
	{
		yield return StartCoroutine(base.IFadeEnd());
	}

	protected override void EscapeDoorOpen(bool isfirst = true)
	{
		//脱出扉開閉
		if (!Session.GetBoolean("月の鍵", false))
			return;

        AudioController.Play("Key_Use");

        GetItem.ItemUsed("月の鍵");
		base.EscapeDoorOpen(true);
	}

	//アイテム拡大「月の鍵」入手
	public void OnGetMoonKey()
	{
		itemkey.IsActive = false;
		GetItem.ItemGet("St01_item_key", "月の鍵", true);
		GetUpScreen.Show("月の鍵");
	}

    //アイテム拡大「ステッカー」入手
    public void OnGetSticker()
	{
		// The sticker is hidden both on background 04 and in the fridge close-up, so it cannot be
		// picked up twice.
		bgsticker.IsActive = false;
		itemsticker.IsActive = false;
		GetItem.ItemGet("St10_item_Sticker_a", "ステッカー", true);
		GetUpScreen.Show("ステッカー");
	}

    //背景「壁の花」ステッカー使用
    public void OnWallFlower()
	{
		// Requires the "ステッカー" flag; bg02 moves from 状態1 to 状態2.
		if (!Session.GetBoolean("ステッカー", false))
			return;

        AudioController.Play("St10_Film");
        GetItem.ItemUsed("ステッカー");
		ActiveChange(bg02[0], bg02[1]);
	}

	/// <summary>
	/// クローゼットの上段引き出し
	/// </summary>
	public void OnClosetTopDrawer()
	{
		//パズルが解かれている時
		if (Session.GetBoolean("正解", false))
		{
			GetObjReference.GetCloset.TopDrawer();
		}
		else
		{
			GetUpScreen.Show("St10テンキー");
		}
	}

	void TenkeyEvent(List<int> pushcounts)
	{
		// Input is ignored after the puzzle is solved.
		if (Session.GetBoolean("正解", false))
			return;

		//正解チェック
		if (!MyExtention.ListEqual(pushcounts, answers))
		{
			// On a wrong entry the pad is reset and the red lamp is run as a coroutine.
			tenkenkey.Init();
			StartCoroutine(tenkenkey.ITenkeyLampActive(Tenkey.TenkeyLamp.Red));
		}
		else
		{
			Session.SetBoolean("正解", true);
			ActiveChange(bg06[0], bg06[1]);
			closet_tenkeys[0].IsActive = false;
			closet_tenkeys[1].IsActive = true;
			t_closet_tenkeys[0].IsActive = false;
			t_closet_tenkeys[1].IsActive = true;
			b_closet_tenkeys[0].IsActive = false;
			b_closet_tenkeys[1].IsActive = true;

			// The UI lock stays on through the 0.5 s delay and the switch to the drawer close-up,
			// and is released one frame later.
			UpLockActive(true);
			tenkenkey.SetLampActive(Tenkey.TenkeyLamp.Green, true);
			CoroutineCommon.CallWaitForSeconds(0.5f, () =>
			{
				GetUpScreen.SelectShow("クローゼットの引き出し");
				CoroutineCommon.CallWaitForOneFrame(() =>
				{
					UpLockActive(false);
				});
			});
		}
	}
}
