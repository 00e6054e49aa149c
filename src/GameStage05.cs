/*
 * Runs a stage where a mug and a kettle are collected and combined, and a keypad code unlocks the
 * exit. IInit caches scene objects and wires three callbacks: the stove switch animation end, the
 * mug pour animation end and the keypad entry. The switch callback sets "お湯沸かした", and OnGetKettle
 * requires that flag. OnColdMagCup needs the "やかん" flag and plays the pour. Its end,
 * MagCupAnimationEnd, swaps the mug item and runs ICrossFadeTexture. That coroutine finally sets
 * "お湯注いだ", so later mug close-ups show the turned pose. TenkeyEvent sets "正解", which
 * EscapeDoorOpen requires.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using EscapeSystem;
using GameExtention;
using UI;

using UnityEngine;

public class GameStage05 : BaseGameManager {

	// BG
	private BgObjEvent bgmagcup;
	private BgObjEvent bgkettle;

	// Items
	private Up3DObj magcup;

	/// <summary>
	/// The mug's rotation as captured at init. OnColdMagCup restores it before the pour plays.
	/// </summary>
	private Quaternion init_magcup;
	/// <summary>
	/// The pose after the pour is a 35-degree turn about Y, negative direction. The mug turns to it
	/// after the fade and is put back into it whenever the close-up reopens after the pour.
	/// </summary>
	private Quaternion magcup_torote;

	private Up3DObjEvent itemmagcup;
	private Up3DObjEvent itemkettle;

	private Up3DObjEvent cs_switch;
	private Up3DObjEvent hotwater;
	/// <summary>
	/// Index 0 is shown during the pour and index 1 after it. IInit hides both.
	/// </summary>
	private List<Up3DObjEvent> inhotwaters = new List<Up3DObjEvent>();
	private Up3DObjEvent upmagcups;
	/// <summary>
	/// Index 0 starts when the stove switch animation ends. Index 1 starts whenever the kettle
	/// close-up is shown.
	/// </summary>
	private List<ParticleSystem> kettlesteams = new List<ParticleSystem>();
	private ParticleSystem magcup_steam;
	/// <summary>
	/// ICrossFadeTexture drives this renderer's material _Blend value from 0 toward 1.
	/// </summary>
	private Renderer fadetexture;

	private TextureTenkey tenkey;

	/// <summary>
	/// Compared with the whole entry through ListEqual. There is no length check first.
	/// </summary>
	private List<int> answers = new List<int>() {4, 0, 8, 8, 10};

	#region Implementation

	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());

		bgmagcup = GetBgObj.GetBgObjEvent("01", "マグカップ");
		bgkettle = GetBgObj.GetBgObjEvent("03", "やかん有り");

		itemmagcup = GetUpScreen.GetUpObjEvent("ミニテーブル", "St05マグカップ");
		itemmagcup.IsActive = true;

		magcup = GetUpScreen.GetUpObj("マグカップ");
		init_magcup = magcup.CacheTransform.localRotation;
		magcup_torote = Quaternion.Euler(0f, -35f, 0f);
		// The same object is cached again below as upmagcups. The end of its pour clip calls
		// MagCupAnimationEnd.
		GetUpScreen.GetUpObjEvent("マグカップ", "お湯無し").SetAnimationEvent(MagCupAnimationEnd);
		hotwater = GetUpScreen.GetUpObjEvent("マグカップ", "お湯");
		inhotwaters.Add(GetUpScreen.GetUpObjEvent("マグカップ", "注がれたお湯1"));
		inhotwaters.Add(GetUpScreen.GetUpObjEvent("マグカップ", "注がれたお湯2"));
		// Both water layers start hidden.
		inhotwaters.ForEach(delegate(Up3DObjEvent inhotwater){ inhotwater.IsActive = false;});
		itemkettle = GetUpScreen.GetUpObjEvent("キッチン左", "St05やかん");
		itemkettle.IsActive = true;

		cs_switch = GetUpScreen.GetUpObjEvent("キッチン左", "St05コンロのスイッチ");
		cs_switch.IsActive = true;
		cs_switch.SetAnimationEvent(CookingStoveSwitchAnimaEnd);

		upmagcups = GetUpScreen.GetUpObjEvent("マグカップ", "お湯無し");

		kettlesteams.Add(GetUpScreen.GetUpObjComponent<ParticleSystem>("キッチン左", "St05やかんの水蒸気"));
		kettlesteams.Add(GetUpScreen.GetUpObjComponent<ParticleSystem>("やかん", "やかんの水蒸気"));
		magcup_steam = GetUpScreen.GetUpObjComponent<ParticleSystem>("マグカップ", "マグカップの水蒸気");

		fadetexture = GetUpScreen.GetUpObjComponent<Renderer>("マグカップ", "テクスチャ");

		tenkey = GetUpScreen.GetUpObjComponent<TextureTenkey>("St05テンキー");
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

	protected override void UpShowEvent(string upobjtag)
	{
		base.UpShowEvent(upobjtag);

		if(upobjtag == "やかん")
		{
			// The kettle close-up starts its steam every time it is shown.
			kettlesteams[1].SetActive(true);
		}
		else if(upobjtag == "マグカップ")
		{
			// Once the whole pour sequence has finished, reopening the mug applies the turned
			// pose.
			if(Session.GetBoolean("お湯注いだ", false) == true)
			{
				magcup.LocalRotation = magcup_torote;
			}

			// An active index 1 means the pour completed, so the mug steam is started again.
			if(inhotwaters[1].IsActive == true)
			{
				magcup_steam.SetActive(true);
			}
		}
	}

	#endregion

	/// <summary>
	/// テンキー
	/// </summary>
	public void OnTenkey()
	{
		GetUpScreen.Show("St05テンキー");
	}

	private void TenkeyEvent(List<int> pushcount)
	{
		if(Session.GetBoolean("正解", false) == true) return;

		// A mismatch only flashes the red lamp. The entry is not cleared here.
		if(pushcount.ListEqual(answers) == false)
		{
			StartCoroutine(tenkey.ITenkeyLampActive(Tenkey.TenkeyLamp.Red));
		}
		else
		{
			Session.SetBoolean("正解", true);
			UpLockActive(true);

			// Shows the background state for a solved keypad before all close-ups close.
			GetBgObj.GetBgObjEvent("05", "テンキー正解後").IsActive = true;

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

	/// <summary>
	/// マグカップ入手
	/// </summary>
	public void OnGetMagCup()
	{
		bgmagcup.IsActive = false;
		itemmagcup.IsActive = false;
		GetItem.ItemGet(ItemName.St05_item_MagCup_01_a.ToString(), "マグカップ", true);
		GetUpScreen.Show("マグカップ");
	}

	/// <summary>
	/// やかん入手
	/// </summary>
	public void OnGetKettle()
	{
		// The kettle can be taken only after the stove switch animation has finished.
		if(Session.GetBoolean("お湯沸かした", false) == false) return;

		bgkettle.IsActive = false;
		itemkettle.IsActive = false;
		GetItem.ItemGet(ItemName.St05_item_Kettle_a.ToString(), "やかん", true);
		GetUpScreen.Show("やかん");
	}

	/// <summary>
	/// 調理台のスイッチ
	/// </summary>
	public void OnUpCookingStoveSwitch()
	{
		// After boiling, taps are ignored, so the switch clip plays only once.
		if(Session.GetBoolean("お湯沸かした", false) == true) return;

		UpLockActive(true);
		cs_switch.AnimationPlay(0, "スイッチオン");
	}
	private void CookingStoveSwitchAnimaEnd()
	{
		AudioController.Play("St05_Kettle");
		Session.SetBoolean("お湯沸かした", true);
		kettlesteams[0].SetActive(true);
		UpLockActive(false);
	}

	/// <summary>
	/// マグカップにお湯
	/// </summary>
	public void OnColdMagCup()
	{
		if(Session.GetBoolean("やかん", false) == false) return;

		AudioController.Play("St05_Drip");
		GetItem.ItemUsed("やかん");
		UpLockActive(true);
		// The mug is returned to its initial rotation so the pour clip starts from that pose.
		magcup.CacheTransform.localRotation = init_magcup;
		inhotwaters[0].IsActive = true;
		hotwater.IsActive = true;
		upmagcups.AnimationPlay(0, "お湯が注がれる");
	}

	private void MagCupAnimationEnd()
	{
		// The mug becomes a plain Obj, and the first mug item is replaced by its second variant,
		// which is then reselected.
		magcup.upobjtype = Up3DObj.UpObjType.Obj;
		GetItem.ItemUsed("マグカップ");
		GetItem.ItemGet(ItemName.St05_item_MagCup_02_a.ToString(), "マグカップ", true);
		GetUpScreen.SelectShow("マグカップ");
		hotwater.IsActive = false;
		inhotwaters[0].IsActive = false;
		inhotwaters[1].IsActive = true;
		magcup_steam.SetActive(true);

		// Input stays locked through the fade, the turn and the 0.25 s pause. The callback unlocks
		// it.
		StartCoroutine(ICrossFadeTexture(0f, 1f, 1f, () =>
		{
			UpLockActive(false);
		}));
	}

	/// <summary>
	/// Two phases, each lasting interval seconds of level time. The first lerps _Blend from now to
	/// to. With interval 1 and 0.5 s elapsed, _Blend is 0.5. The second lerps the mug from its
	/// current rotation toward magcup_torote with a growing fraction, so it eases in. Once the
	/// fraction reaches 1 (Lerp clamps it), it lands exactly on the target.
	/// </summary>
	private IEnumerator ICrossFadeTexture(float now, float to, float interval, Action action)
	{
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		while(diff  <= interval)
		{
			// diff is measured before this frame's update, so the first frame writes exactly now.
			float alpha = Mathf.Lerp(now, to, diff / interval);
			fadetexture.material.SetFloat("_Blend", alpha);

			diff = Time.timeSinceLevelLoad - starttime;

			yield return null;
		}

		starttime = Time.timeSinceLevelLoad;
		diff = Time.timeSinceLevelLoad - starttime;
		while(diff <= interval)
		{
			diff = Time.timeSinceLevelLoad - starttime;
			magcup.LocalRotation = Quaternion.Lerp(magcup.LocalRotation, magcup_torote, diff / interval);

			yield return null;
		}
		// Set only after both phases, so UpShowEvent restores the turned pose only for a finished
		// pour.
		Session.SetBoolean("お湯注いだ", true);

		yield return new WaitForSeconds(0.25f);
		if(action != null) action();
	}
}
