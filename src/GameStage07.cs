/*
 * Runs a stage where a tablet item is picked up, powered on, unlocked with a six-key code, and
 * then finished by a second tap. tablet_screens holds three screens that are shown in turn.
 * OnTabletPowerOn shows index 0. A correct TabletKeyEvent swaps to index 1 after 0.5 s.
 * OnTabletKey swaps to index 2 and sets "正解", which EscapeDoorOpen requires.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using EscapeSystem;
using GameExtention;
using UI;

using UnityEngine;

public class GameStage07 : BaseGameManager {

	// Items
	private Up3DObjEvent itemtablet;

	/// <summary>
	/// Indices 0, 1 and 2 are shown in that order. After power-on, each swap hides one screen and
	/// shows the next, so only one is active at a time.
	/// </summary>
	private List<Up3DObjEvent> tablet_screens = new List<Up3DObjEvent>();
	private Tablet tablet;

	private List<int> answers = new List<int>() { 7, 8, 9, 6, 5, 2 };

	#region Implementation

	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());
		
		itemtablet = GetUpScreen.GetUpObjEvent("キッチン上", "St07タブレット");
		itemtablet.IsActive = true;

		tablet_screens.Add(GetUpScreen.GetUpObjEvent("タブレット", "テンキー"));
		tablet_screens.Add(GetUpScreen.GetUpObjEvent("タブレット", "鍵"));
		tablet_screens.Add(GetUpScreen.GetUpObjEvent("タブレット", "ドアオープン"));

		tablet = GetUpScreen.GetUpObjComponent<Tablet>("タブレット");
		tablet.SetEvent(TabletKeyEvent);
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
	/// タブレット入手
	/// </summary>
	public void OnGetTablet()
	{
		itemtablet.IsActive = false;
		GetItem.ItemGet(ItemName.St07_item_Tablet_a.ToString(), "タブレット", true);
		GetUpScreen.Show("タブレット");
	}

	/// <summary>
	/// 電源ON
	/// </summary>
	public void OnTabletPowerOn()
	{
		// Powering on swaps the item for its powered version only once; while any tablet screen is
		// shown, later taps do nothing.
		if(tablet_screens.TrueForAll(screen => screen.IsActive == false))
		{
			GetItem.ItemUsed("タブレット");
			GetItem.ItemGet(ItemName.St07_item_Tablet_b.ToString(), "タブレット", true);
			tablet_screens[0].IsActive = true;
		}
	}

	#region キーボード

	private void TabletKeyEvent(List<int> pushedkeys)
	{
		if(Session.GetBoolean("正解", false) == true) return;

		// Entries whose length differs from the six-key answer are ignored, so a partial entry
		// simply waits for more keys.
		if(pushedkeys.Count != answers.Count) return;
		
		if(pushedkeys.ListEqual(answers) == false)
		{
			// A wrong full entry is cleared and the alert plays. The lock is released one frame
			// after the alert coroutine calls back.
			UpLockActive(true);
			tablet.Init();
			StartCoroutine(tablet.IAlertActive(()=> 
			{
				CoroutineCommon.CallWaitForOneFrame(() =>
				{
					UpLockActive(false);
				});
			}));
		}
		else
		{
			// A correct entry reselects the tablet, then after 0.5 s unlocks input and swaps
			// screen 0 for screen 1.
			UpLockActive(true);
			GetUpScreen.SelectShow("タブレット");
			CoroutineCommon.CallWaitForSeconds(0.5f, () =>
			{
				UpLockActive(false);
				tablet_screens[0].IsActive = false;
				tablet_screens[1].IsActive = true;
			});
		}
	}

	#endregion

	#region 正解後

	/// <summary>
	/// 鍵でロック解除
	/// </summary>
	public void OnTabletKey()
	{
		// The stage counts as solved only here, at this second step, not at the code entry.
		Session.SetBoolean("正解", true);
		tablet_screens[1].IsActive = false;
		tablet_screens[2].IsActive = true;
	}

	#endregion
}
