/*
 * Runs stage 12: the player takes a tablet, switches it on to show a floor plan, and enters
 * {4,2,3,1} on a ten-key. A correct entry sets the session flag "正解", which the escape door
 * requires. A wrong entry resets the pad and flashes the red lamp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameExtention;
using EscapeSystem;

///<summary>
///メインクラス
///シナリオ<第12話>Memo
///</summary>

public class GameStage12 : BaseGameManager
{
	private Up3DObjEvent itemtablet;
	private Tenkey tenkey;
	private List<int> answers = new List<int>() { 4, 2, 3, 1 };
	private List<Up3DObjEvent> tablet_screens = new List<Up3DObjEvent>();

	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());

		itemtablet = GetUpScreen.GetUpObjEvent("ソファ", "タブレット");

		tenkey = GetUpScreen.GetUpObjComponent<Tenkey>("St12テンキー", string.Empty);
		tenkey.SetEvent(TenkeyEvent);

		tablet_screens.Add(GetUpScreen.GetUpObjEvent("タブレット", "見取り図"));
	}

	protected override IEnumerator IFadeEnd()
	{
		yield return StartCoroutine(base.IFadeEnd());
	}

	protected override void EscapeDoorOpen(bool isfirst = true)
	{
		if (!Session.GetBoolean("正解", false))
			return;

		base.EscapeDoorOpen(true);
	}

	//アイテム拡大「タブレット」入手
	public void OnGetTablet()
	{
		itemtablet.IsActive = false;
		GetItem.ItemGet("St07_item_Tablet_a", "タブレット", true);
		GetUpScreen.Show("タブレット");
	}

	//アイテム拡大「電源OFFタブレット」拡大
	public void OnTabletPowerOn()
	{
		// Power-on happens only while the floor plan is hidden, so the tablet icon is swapped from
		// _a to _b just once.
		if (!tablet_screens[0].IsActive)
		{
			GetItem.ItemUsed("タブレット");
			GetItem.ItemGet("St07_item_Tablet_b", "タブレット", true);
			tablet_screens[0].IsActive = true;
		}
	}

	//テンキー拡大
	public void OnTenkey()
	{
		// The pad is reset every time its close-up opens, so a half-typed entry is never carried
		// over.
		tenkey.Init();
		GetUpScreen.Show("St12テンキー");
	}

	void TenkeyEvent(List<int> pushedkeys)
	{
		if (Session.GetBoolean("正解", false))
			return;

		// A wrong entry resets the pad and runs the red lamp as a coroutine.
		if (!MyExtention.ListEqual(pushedkeys, answers))
		{
			tenkey.Init();
			StartCoroutine(tenkey.ITenkeyLampActive(Tenkey.TenkeyLamp.Red));
		}
		else
		{
			Session.SetBoolean("正解", true);
			tenkey.SetLampActive(Tenkey.TenkeyLamp.Green, true);

			// The UI lock covers the 0.5 s delay and the closing of every close-up, and is
			// released one frame later.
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
}
