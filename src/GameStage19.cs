/*
 * Runs one stage's puzzle chain: the player picks up a pencil and a sharpener, sharpens the pencil
 * through an animation, writes on the memo to reveal the hints, then enters a key sequence on the
 * numeric pad. Session booleans keyed by item tags gate each step. The "正解" flag, set by a correct
 * entry, is the only thing that lets EscapeDoorOpen reach the base door logic. IInit has to finish
 * before any handler runs, because it resolves every object reference the handlers use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;

public class GameStage19 : BaseGameManager {

	private BgObjEvent bg_memo = null;
	private BgObjEvent bg_pencilcut = null;
	private BgObjEvent bg_pencil = null;
	private Up3DObjEvent item_pencil = null;
	private Up3DObj pencilcut = null;
	private Tenkey tenkey = null;

	private List<Up3DObjEvent> hints = new List<Up3DObjEvent>();
	/// <summary>
	/// Expected key sequence. TenkeyEvent compares the pushed keys to it with ListEqual, so the
	/// order of entry matters as well as the digits.
	/// </summary>
	private List<int> answers = new List<int>(){1,9,0};

	protected override IEnumerator IInit () {

		yield return StartCoroutine(base.IInit());
		
		bg_memo = GetBgObj.GetBgObjEvent("01", "メモ");
		bg_pencilcut = GetBgObj.GetBgObjEvent("02", "鉛筆削り");
		bg_pencil = GetBgObj.GetBgObjEvent("07", "鉛筆");

		pencilcut = GetUpScreen.GetUpObj("鉛筆削り");
		// Fires when the sharpening animation ends and hands out the sharpened pencil.
		pencilcut.SetAnimationEvent(PencilCutAnimaEnd);
		item_pencil = GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "鉛筆");

		hints.Add(GetUpScreen.GetUpObjEvent("ミニテーブル", "ヒント"));
		hints.Add(GetUpScreen.GetUpObjEvent("メモ", "ヒント"));

		tenkey = GetUpScreen.GetUpObjComponent<Tenkey>("テンキー");
		tenkey.SetEvent(TenkeyEvent);
	
	}

	protected override IEnumerator IFadeEnd () {

		yield return StartCoroutine(base.IFadeEnd());

	}

	protected override void EscapeDoorOpen (bool isfirst = true) {

		// The door stays shut until the keypad is solved. The base is called with its default
		// argument, not with isfirst.
		if (!Session.GetBoolean("正解", false)) return;

		base.EscapeDoorOpen();

	}

	/// <summary>
	/// 鉛筆取得
	/// </summary>
	public void OnGetPencil () {

		bg_pencil.IsActive = false;
		item_pencil.IsActive = false;
		
		GetItem.ItemGet("St19_item_Pencil_a", "鉛筆");

		GetUpScreen.Show("鉛筆");

	}
	
	/// <summary>
	/// 鉛筆削りで削る
	/// </summary>
	public void OnGetShavedPencil () {

		// Sharpening needs both the pencil and the sharpener in the session.
		if (!Session.GetBoolean("鉛筆", false) || !Session.GetBoolean("鉛筆削り", false)) return;

		// Input stays locked from here until one frame after PencilCutAnimaEnd shows the result,
		// so nothing can be clicked mid-animation.
		UpLockActive(true);

		GetItem.ItemUsed("鉛筆", "鉛筆削り");

		AudioController.Play("St19_Pencil_Cut");

		GetUpScreen.Show("鉛筆削り");
		// The rotation is reset so the "削る" clip always starts from the same pose, however the
		// player had turned the object.
		pencilcut.LocalRotation = Quaternion.identity;
		pencilcut.AnimationPlay(0, "削る");

	}
	private void PencilCutAnimaEnd () {
		
		GetItem.ItemGet("St19_item_Pencil_b", "削った鉛筆");

		// The quarter-second wait lets the item pickup register before the sharpened pencil is
		// shown and selected.
		CoroutineCommon.CallWaitForSeconds(0.25f, () => {

			GetUpScreen.Show("削った鉛筆");
			GetUpScreen.SelectShow("削った鉛筆");

			CoroutineCommon.CallWaitForOneFrame(() => UpLockActive(false));

		});

	}

	/// <summary>
	/// 鉛筆削り取得
	/// </summary>
	public void OnGetPencilCut () {

		bg_pencilcut.IsActive = false;
		GetItem.ItemGet("St19_item_PencilCut_a", "鉛筆削り");
		GetUpScreen.Show("鉛筆削り");

	}


	/// <summary>
	/// テーブルの俯瞰→メモ
	/// </summary>
	public void OnMemo () {

		GetUpScreen.Show("メモ");

	}

	/// <summary>
	/// メモへの書き込み
	/// </summary>
	public void OnUpMemo () {

		// Writing needs the sharpened pencil; without it the memo tap does nothing.
		if (!Session.GetBoolean("削った鉛筆", false)) return;
		
		AudioController.Play("St19_Pencil_Write");

		bg_memo.IsActive = true;
		GetItem.ItemUsed("削った鉛筆");

		hints.ForEach((Up3DObjEvent hint) => {
			hint.IsActive = true;
		});

	}

	public void OnTenkey () {
		GetUpScreen.Show("テンキー");
	}
	private void TenkeyEvent (List<int> pushedkeys) {

		// Once the pad is solved, any further entries are ignored.
		if (Session.GetBoolean("正解", false)) return;

		if (!pushedkeys.ListEqual(answers)) {

			// A wrong entry clears the pad and flashes the red lamp.
			tenkey.Init();
			StartCoroutine(tenkey.ITenkeyLampActive(Tenkey.TenkeyLamp.Red));

		} else {

			Session.SetBoolean("正解", true);
			tenkey.SetLampActive(Tenkey.TenkeyLamp.Green, true);
			// Input is locked for the half-second before every close-up is closed, and released
			// one frame after that.
			UpLockActive(true);

			CoroutineCommon.CallWaitForSeconds(0.5f, () => {

				GetUpScreen.AllClose();

				CoroutineCommon.CallWaitForOneFrame(() => UpLockActive(false));

			});

		}

	}

}
