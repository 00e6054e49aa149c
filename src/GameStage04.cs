/*
 * Runs a puzzle stage on top of BaseGameManager. IInit waits for the base setup, caches scene
 * objects by tag and wires the callbacks, and the public On* handlers answer taps. Progress passes
 * through Session booleans. OnWaire needs the "ニッパー" flag and sets "ニッパー使用", and that flag is what
 * lets OnKitchenRihgtDoor open the cabinet. A correct keypad entry in PushedReceiver sets "正解",
 * and EscapeDoorOpen does nothing until it is set. Animations lock input with UpLockActive(true),
 * and their end callbacks release it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using EscapeSystem;
using GameExtention;

public class GameStage04 : BaseGameManager {

	/// <summary>
	/// Bit flags for the two case covers. A set bit means that cover's open clip played last, so
	/// the next tap on that cover plays the reverse clip.
	/// </summary>
	[Flags]
	private enum OpenFlags
	{
		Left   = 1 << 0,
		Right  = 1 << 1,
	}
	/// <summary>
	/// UpShowEvent resets this to 0, both covers closed, each time the case close-up is shown.
	/// </summary>
	[SerializeField, EnumFlags]
	private OpenFlags openflags;

	// BG
	private BgObjEvent bgwire;

	// 裏アイテム
	private List<int> answers = new List<int>() { 1, 2, 1, 1, 2, 2 };
	/// <summary>
	/// Hands each key list to PushedReceiver, which compares it with the six-entry answers list.
	/// </summary>
	private Tenkey tenkey;
	/// <summary>
	/// Filled by IInit in a fixed order. Index 0 blinks on a short or wrong entry, and index 1
	/// stays lit after the correct one.
	/// </summary>
	private List<Up3DObjEvent> tenkeylamps = new List<Up3DObjEvent>();

	// 演出周り
	private Up3DObj upcaseobj;
	private Up3DObjEvent nipper;
	private Up3DObjEvent waire;
	private Up3DObjEvent contactcase;

	#region Implementaion

	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());

		GetCommonMethod.SetEvent("キッチン_下右の扉", OnKitchenRihgtDoor);

		bgwire = GetBgObj.GetBgObjEvent("03", "ワイヤー");

		tenkey = GetUpScreen.GetUpObj("St04テンキー").GetComponent<Tenkey>();
		tenkey.SetEvent(PushedReceiver);

		tenkeylamps.Add(GetUpScreen.GetUpObjEvent("St04テンキー", "テンキーの光(赤)"));
		tenkeylamps.Add(GetUpScreen.GetUpObjEvent("St04テンキー", "テンキーの光(緑)"));

		waire = GetUpScreen.GetUpObjEvent("キッチン右", "St04ワイヤー");
		waire.IsActive = true;
		// WaireAnimationEnd runs when the cut clip started by OnWaire ends, and it releases the
		// input lock taken there.
		waire.SetAnimationEvent(WaireAnimationEnd);

		upcaseobj = GetUpScreen.GetUpObj("コンタクトケース");
		contactcase = GetUpScreen.GetUpObjEvent("キッチン右", "St04コンタクトケース");
		contactcase.IsActive = true;

		nipper = GetUpScreen.GetUpObjEvent("ソファ", "St04ニッパー");
		nipper.IsActive = true;
	}

	protected override IEnumerator IFadeEnd()
	{
		yield return StartCoroutine(base.IFadeEnd());
	}

	protected override void EscapeDoorOpen(bool isfirst = true)
	{
		// The door stays shut until the keypad is solved. isfirst is not passed on, so the base
		// call uses its own default.
		if(Session.GetBoolean("正解", false) == false) return;

		base.EscapeDoorOpen();
	}

	protected override void UpShowEvent(string upobjtag)
	{
		base.UpShowEvent(upobjtag);

		if(upobjtag == "コンタクトケース")
		{
			// Each time the case close-up opens, both covers count as closed, so the first tap on
			// either side plays its open clip.
			openflags = 0;
		}
	}

	#endregion

	#region Event

	/// <summary>
	/// ニッパー入手
	/// </summary>
	public void OnGetNipper()
	{
		nipper.IsActive = false;
		GetItem.ItemGet(ItemName.St04_item_Nipper_a.ToString(), "ニッパー", true);
		GetUpScreen.Show("ニッパー");
	}

	/// <summary>
	/// キッチン右下キャビネット
	/// </summary>
	public void OnKitchenRihgtDoor()
	{
		// The cabinet opens only after OnWaire has cut the wire.
		if(Session.GetBoolean("ニッパー使用", false) == false) return;
		GetObjReference.GetKitchen.RightDoor();
	}

	/// <summary>
	/// ワイヤージオラマ切断
	/// </summary>
	public void OnWaire()
	{
		if(Session.GetBoolean("ニッパー", false) == false) return;
		AudioController.Play("St04_Cutter");
		Session.SetBoolean("ニッパー使用", true);
		bgwire.IsActive = false;
		GetItem.ItemUsed("ニッパー");
		// Input stays locked until WaireAnimationEnd, which runs after the layer-0 cut clip.
		UpLockActive(true);
		waire.AnimationPlay(0, "切れる");
	}
	private void WaireAnimationEnd()
	{
		Session.SetBoolean("ニッパー使用", true);
		waire.IsActive = false;
		UpLockActive(false);
	}

	/// <summary>
	/// コンタクトケース入手
	/// </summary>
	public void OnGetCase()
	{
		contactcase.IsActive = false;
		GetItem.ItemGet(ItemName.St04_item_Case_a.ToString(), "コンタクトケース", true);
		GetUpScreen.Show("コンタクトケース");
	}

    /// <summary>
    /// ケース動作
    /// </summary>
	public void OnCaceCoverLeft()
	{
		AnimaSwitch(OpenFlags.Left, contactcase, 0, "左開ける");
	}

	public void OnCaceCoverRight()
	{
		AnimaSwitch(OpenFlags.Right, contactcase, 1, "右開ける");
	}

	/// <summary>
	/// アニメ入れ替え
	/// </summary>
	/// <param name="up3dobjevent"></param>
	/// <param name="layer"></param>
	/// <param name="animaname"></param>
	private void AnimaSwitch(OpenFlags value, Up3DObjEvent up3dobjevent, int layer, string animaname)
	{
		// Toggles one cover's bit and plays the matching clip on that cover's layer of upcaseobj.
		// For example, from openflags 0 a left tap gives 1 and plays the layer-0 open clip. A
		// right tap then gives 3. A second left tap gives 2 and plays the reverse clip on layer 0.
		if(openflags.HasFlag(value) == false)
		{
			openflags |= value;
			upcaseobj.AnimationPlay(layer, animaname);
		}
		else
		{
			openflags &= ~value;
			upcaseobj.AnimationPlay(layer, "逆再生");
		}
	}

	#region Tenkey

    /// <summary>
    /// テンキー
    /// </summary>
	public void OnUpTenkey()
	{
		// Clears any earlier entry before the keypad is shown.
		tenkey.Init();
		GetUpScreen.Show("St04テンキー");
	}

	/// <summary>
	/// テンキー押された
	/// </summary>
	/// <param name="pushedkeys"></param>
	private void PushedReceiver(List<int> pushedkeys)
	{
		// Once the keypad is solved, further key lists are ignored.
		if(Session.GetBoolean("正解", false) == true) return;

		// If there are fewer keys than the answer, the entry is cleared and lamp 0 blinks.
		if(pushedkeys.Count < answers.Count)
		{
			tenkey.Init();

			IEnumerator iblink = ITenkeyLampActive(0);
			StopCoroutine(iblink);
			StartCoroutine(iblink);
		}
		else if(pushedkeys.ListEqual(answers) == false)
		{
			// A full-length entry that differs from answers also blinks lamp 0 and then clears the
			// entry.
			IEnumerator iblink = ITenkeyLampActive(0);
			StopCoroutine(iblink);
			StartCoroutine(iblink);

			tenkey.Init();
		}
		else
		{
			// On a correct entry the stage is marked solved, lamp 1 lights and input is locked.
			AudioController.Play("Tenkey_Open");
			Session.SetBoolean("正解", true);
			tenkeylamps[1].IsActive = true;

			UpLockActive(true);

			// After 0.5 s the close-up closes, and one frame later the lock is released.
			CoroutineCommon.CallWaitForSeconds(0.5f, () =>
			{
				GetUpScreen.Close();
				CoroutineCommon.CallWaitForOneFrame(() =>
				{
					UpLockActive(false);
				});
			});
		}
	}

	/// <summary>
	/// アクティブLED
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	private IEnumerator ITenkeyLampActive(int index)
	{
		// Turns the lamp at index on for 0.15 s and then off again.
		tenkeylamps[index].IsActive = true;
		yield return new WaitForSeconds(0.15f);
		tenkeylamps[index].IsActive = false;
	}

	#endregion

	#endregion
}
