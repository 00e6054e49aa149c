/*
 * Runs stage 11: the cartridge is put into the printer, the printed photo goes into the picture
 * stand, and a toggle ten-key is solved. OnPrinter takes a UI lock and starts the print animation,
 * and PrintEnd, registered as the printer's animation event, releases that lock. The correct
 * toggle pattern sets the session flag "正解", which is the only condition checked before the escape
 * door opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameExtention;
using EscapeSystem;

///<summary>
///メイン
///シナリオ<第11話>Cartridge
///</summary>

public class GameStage11 : BaseGameManager
{
	private BgObjEvent pictstand;
	private Up3DObjEvent printer;
	private Up3DObjEvent ps_photo;
	private Up3DObjEvent itemcartridge;
	private Up3DObjEvent itemprintout;

	private List<Up3DObjEvent> screens = new List<Up3DObjEvent>();

	private ToggleTenkey tenkey;

	/// <summary>
	/// Six 0/1 entries compared with the list ToggleTenkey passes to TenkeyEvent, in the order
	/// {0,1,0,1,1,0}.
	/// </summary>
	private List<int> answers = new List<int>() { 0, 1, 0, 1, 1, 0 };

	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());

		pictstand = GetBgObj.GetBgObjEvent("04", "写真立て");

		printer = GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "プリンター");
		// PrintEnd is called back when the printer animation ends, and it releases the lock taken
		// in OnPrinter.
		printer.SetAnimationEvent(PrintEnd);

		ps_photo = GetUpScreen.GetUpObjEvent("写真立て", "プリント写真");
		itemcartridge = GetUpScreen.GetUpObjEvent("ゴミ箱の俯瞰", "カートリッジ");
		itemprintout = GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "写真");

		tenkey = GetUpScreen.GetUpObjComponent<ToggleTenkey>("テンキー", string.Empty);
		tenkey.SetEvent(TenkeyEvent);

		screens.Add(GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "インク空"));
		screens.Add(GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "インク有り"));

		// The empty-ink view stays visible and the inked view stays hidden until OnPrinter swaps
		// them.
		screens[1].IsActive = false;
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

	//アイテム拡大「カートリッジ」入手
	public void OnGetCartridge()
	{
		itemcartridge.IsActive = false;
		GetItem.ItemGet("St11_item_Cartridge_a", "カートリッジ", true);
		GetUpScreen.Show("カートリッジ");
	}

	//アイテム拡大「プリンター俯瞰」拡大
	public void OnPrinter()
	{
		// Requires the "カートリッジ" flag; the lock taken here stays on until PrintEnd runs.
		if (!Session.GetBoolean("カートリッジ", false))
			return;

		screens[0].IsActive = false;
		screens[1].IsActive = true;
		GetItem.ItemUsed("カートリッジ");
		UpLockActive(true);
		printer.AnimationPlay(0, "印刷開始1");
		AudioController.Play("St11print");
    }

	void PrintEnd()
	{
		UpLockActive(false);
	}

	//アイテム拡大「写真」入手
	public void OnGetPhoto()
	{
		itemprintout.IsActive = false;
		GetItem.ItemGet("St11_item_Picture_a", "写真", true);
		GetUpScreen.Show("写真");
	}

	//背景「写真立て」入手
	public void OnGetPictureStand()
	{
		pictstand.IsActive = false;
		GetItem.ItemGet("St11_item_PictStand_a", "写真立て", true);
		GetUpScreen.Show("写真立て");
	}

	//アイテム拡大「写真立て」に写真を入れる
	public void OnPictureStand()
	{
		if (!Session.GetBoolean("写真", false))
			return;

		// Both items are used up, then the picture stand is given back with its _b icon, so the
		// stand in the inventory now holds the photo.
		GetItem.ItemUsed("写真立て", "写真");
		GetItem.ItemGet("St11_item_PictStand_b", "写真立て", true);
		// The photo inside the stand is shown only by enabling its renderer.
		ps_photo.GetComponent<Renderer>().enabled = true;

		GetUpScreen.SelectShow("写真立て");
	}

	//テンキー拡大
	public void OnTenkey()
	{
		GetUpScreen.Show("テンキー");
	}

	void TenkeyEvent(List<int> keys)
	{
		// After the puzzle is solved input is ignored; a wrong pattern does nothing here, with no
		// reset and no lamp.
		if (Session.GetBoolean("正解", false))
			return;
		//正解チェック
		if (MyExtention.ListEqual(keys, answers))
		{
			Session.SetBoolean("正解", true);
			tenkey.SetLampActive(true);
			// The lock covers the 0.5 s wait and the closing of every close-up, and is released
			// one frame later.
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
