/*
 * Runs a stage where the "うさ" item is picked up, placed in the ルンバ close-up, and starts a chain of
 * tweens, with a keypad code unlocking the exit. Background variants advance with progress through
 * ActiveChange on the bg lists. OnUpOnRoomba locks input and plays roomba_usa. Its finish starts
 * the body's rotation tween, the rotation's finish plays the position tween, and the position's
 * finish closes all close-ups and unlocks input after 0.5 s. TenkeyEvent sets "正解", which
 * EscapeDoorOpen requires.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using EscapeSystem;
using GameExtention;
using UI;

using UnityEngine;

public class GameStage06 : BaseGameManager {

	// BG
	private List<BgObjEvent> bg01s = new List<BgObjEvent>();
	/// <summary>
	/// Each list holds one view's background variants in progression order. ActiveChange is called
	/// on neighbouring entries: bg01s has three states and the other lists have two.
	/// </summary>
	private List<BgObjEvent> bg02s = new List<BgObjEvent>();
	private List<BgObjEvent> bg03s = new List<BgObjEvent>();

	// Items
	private Up3DObjEvent itemusa;

	// 演出周り
	private Up3DObjEvent carpet_roomba;	//カーペットの切れ目作成（テクスチャ入れ替えじゃ切れ目残る

	/// <summary>
	/// A one-second position tween, hidden until OnUpOnRoomba starts it. Its finish calls
	/// RoombaInUsaTweenFinish.
	/// </summary>
	private TweenPosition roomba_usa;

	// 裏アイテム
	private Tenkey tenkey;

	/// <summary>
	/// Wraps the body object's tweens. The rotation's finish starts the position tween, and the
	/// position's finish calls RoombaTweenPosFinish.
	/// </summary>
	private TweenObj tween_roomba;

	private List<int> answers = new List<int>() { 1, 0, 8, 1 };

	#region Implementation

	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());

		bg01s.Add(GetBgObj.GetBgObjEvent("01", "状態1"));
		bg01s.Add(GetBgObj.GetBgObjEvent("01", "状態2"));
		bg01s.Add(GetBgObj.GetBgObjEvent("01", "状態3"));
		bg02s.Add(GetBgObj.GetBgObjEvent("02", "状態1"));
		bg02s.Add(GetBgObj.GetBgObjEvent("02", "状態2"));
		bg03s.Add(GetBgObj.GetBgObjEvent("03", "状態1"));
		bg03s.Add(GetBgObj.GetBgObjEvent("03", "状態2"));

		itemusa = GetUpScreen.GetUpObjEvent("ソファ", "St06うさ");
		itemusa.IsActive = true;

		carpet_roomba = GetUpScreen.GetUpObjEvent("カーペット", "ルンバ");
		carpet_roomba.IsActive = false;

		roomba_usa = GetUpScreen.GetUpObjComponent<TweenPosition>("ルンバ", "うさ");
		roomba_usa.duration = 1f;
		roomba_usa.SetActive(false);
		roomba_usa.SetOnFinished(RoombaInUsaTweenFinish);

		tween_roomba = new TweenObj(GetUpScreen.GetUpObjEvent("ルンバ", "ボディ").CacheGameObject);
		tween_roomba.SetFinishEvent(TweenObj.Type.Position, RoombaTweenPosFinish);
		// Chains rotation into position so the two tweens run one after the other.
		tween_roomba.SetFinishEvent(TweenObj.Type.Rotation, () =>
		{
			tween_roomba.Play(TweenObj.Type.Position, true);
		});

		tenkey = GetUpScreen.GetUpObjComponent<Tenkey>("テンキー");
		tenkey.SetEvent(TenkeyEvent);
	}

	protected override IEnumerator IFadeEnd()
	{
		yield return StartCoroutine(base.IFadeEnd());
	}

	protected override void EscapeDoorOpen(bool isfirst = true)
	{
		if(Session.GetBoolean("正解", false) == false) return;

		base.EscapeDoorOpen();
	}

	#endregion

	/// <summary>
	/// うさ入手
	/// </summary>
	public void OnGetUsa()
	{
		// Taking the item moves bg01s from index 0 to index 1.
		ActiveChange(bg01s[0], bg01s[1]);
		itemusa.IsActive = false;
		GetItem.ItemGet(ItemName.St06_item_Usagi_a.ToString(), "うさ", true);
		GetUpScreen.Show("うさ");
	}

	/// <summary>
	/// ルンバ
	/// </summary>
	public void OnRoomba()
	{
		GetUpScreen.Show("ルンバ");
	}

	/// <summary>
	/// ルンバ通常
	/// </summary>
	public void OnUpOnRoomba()
	{
		// Needs the "うさ" flag. The item is consumed, and input stays locked until
		// RoombaTweenPosFinish.
		if(Session.GetBoolean("うさ", false) == false) return;

		UpLockActive(true);
		GetItem.ItemUsed("うさ");
		roomba_usa.SetActive(true);
		roomba_usa.PlayForward();
	}

	private void RoombaInUsaTweenFinish()
	{
		AudioController.Play("St06_Romba_ON");
		tween_roomba.Play(TweenObj.Type.Rotation, true);

		// Moves every view to its last listed background state and reveals the carpet object.
		ActiveChange(bg01s[1], bg01s[2]);
		ActiveChange(bg02s[0], bg02s[1]);
		ActiveChange(bg03s[0], bg03s[1]);
		carpet_roomba.IsActive = true;
	}

	private void RoombaTweenPosFinish()
	{
		// Waits 0.5 s after the body stops, then closes all close-ups and unlocks input in the
		// same callback.
		CoroutineCommon.CallWaitForSeconds(0.5f, () =>
		{
			GetUpScreen.AllClose();
			UpLockActive(false);
		});
	}

	/// <summary>
	/// カーペットをめくる
	/// </summary>
	public void OnCarpet()
	{
		GetUpScreen.Show("カーペット");
	}

	#region Tenkey

	public void OnTenkey()
	{
		tenkey.Init();
		GetUpScreen.Show("テンキー");
	}

	private void TenkeyEvent(List<int> pushedkeys)
	{
		if(Session.GetBoolean("正解", false) == true) return;
		
		// A mismatch clears the entry and flashes the red lamp.
		if(pushedkeys.ListEqual(answers) == false)
		{
			tenkey.Init();

			StartCoroutine(tenkey.ITenkeyLampActive(Tenkey.TenkeyLamp.Red));
		}
		else
		{
			// A match marks the stage solved, lights green and unlocks input one frame after the
			// close-ups close.
			Session.SetBoolean("正解", true);

			UpLockActive(true);
			tenkey.SetLampActive(Tenkey.TenkeyLamp.Green, true);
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

	#endregion
}
