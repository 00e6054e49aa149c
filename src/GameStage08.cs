/*
 * Runs a stage with a film item, a wall-film view in the background layer, and a keypad that
 * unlocks the exit. SetWallFilmActive toggles the wall view together with the toolbar's bg-up
 * state. All navigation arrows are hidden while the view is active. The toolbar close callback
 * registered in IInit turns the view off. Opening any close-up clears the bg-up state, and closing
 * all of them reapplies the wall view if it is still active. TenkeyEvent sets "正解", which
 * EscapeDoorOpen requires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using EscapeSystem;
using GameExtention;
using UI;

public class GameStage08 : BaseGameManager {
	
	// Items
	private BgObjEvent bgfilm;
	private BgObjEvent wallfilm;	//「フィルム」Bg入手後に表示

	// 裏アイテム
	private Tenkey tenkey;

	private List<int> answers = new List<int>() { 8, 0, 6, 9 };

	#region Implementation

	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());
		
		bgfilm = GetBgObj.GetBgObjEvent("06", "フィルム");
		wallfilm = GetBgObj.GetBgObjEvent("07", "壁のフィルムのアップ");

		tenkey = GetUpScreen.GetUpObjComponent<Tenkey>("テンキー");
		tenkey.SetEvent(TenkeyEvent);

		GetUIManager.ToolBar.SetBgUpCloseEvent(WallFilmClose);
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

		// When the film close-up opens over the active wall view, the stage camera's up effect is
		// switched off.
		if(upobjtag == "フィルム" && wallfilm.IsActive == true)
		{
			GetCameraCon.GetStageCamera.IsUpEffect = false;
		}
		// Every close-up clears the toolbar's bg-up state. UpAllCloseEvent restores it if the wall
		// view is still active.
		GetUIManager.ToolBar.SetBgUpActive(false);
	}

	protected override void UpAllCloseEvent(string upobjtag)
	{
		// Reapplies the whole wall-view state, so the toolbar and arrows match the view again.
		if(wallfilm.IsActive == true)
		{
			SetWallFilmActive(true);
		}
	}

	#endregion

	/// <summary>
	/// 壁フィルムアクティブ
	/// </summary>
	public void OnWallFilm()
	{
		SetWallFilmActive(true);
	}
	private void WallFilmClose()
	{
		SetWallFilmActive(false);
	}
	/// <summary>
	/// Keeps the wall object, the toolbar bg-up state and the arrows in step: the arrows are hidden
	/// exactly while the view is active.
	/// </summary>
	private void SetWallFilmActive(bool isactive)
	{
		wallfilm.IsActive = isactive;
		GetUIManager.ToolBar.SetBgUpActive(isactive);
		GetUIManager.ToolBar.Bottombar.IsArrowActive(UIBottombar.ArrowType.All, !isactive);
	}

	/// <summary>
	/// フィルム入れる
	/// </summary>
	public void OnUpWallFilm()
	{
		// Needs the "フィルム" flag. The item is used into the frame before the film close-up opens.
		if(Session.GetBoolean("フィルム", false) == false) return;
		GetItem.ItemUsedToFrame("フィルム");
		GetUpScreen.Show("フィルム");
	}

	/// <summary>
	/// フィルム入手
	/// </summary>
	public void OnGetFilm()
	{
		bgfilm.IsActive = false;
		GetItem.ItemGet(ItemName.St08_item_Film_a.ToString(), "フィルム", true);
		GetUpScreen.Show("フィルム");
	}

	#region Keypad

	public void OnTenkey()
	{
		tenkey.Init();
		GetUpScreen.Show("テンキー");
	}

	private void TenkeyEvent(List<int> pushedkeys)
	{
		// Every entry is compared, whether or not the stage is already solved. A mismatch clears
		// it and flashes red.
		if(pushedkeys.ListEqual(answers) == false)
		{
			tenkey.Init();

			StartCoroutine(tenkey.ITenkeyLampActive(Tenkey.TenkeyLamp.Red));
		}
		else
		{
			// A match marks the stage solved, lights green and unlocks input one frame after all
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
