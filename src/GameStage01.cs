/*
 * Runs stage one. After base init, the moon key is shown in the mini table close-up. Picking it up
 * hides both copies, grants the item and shows it. The escape door opens only while Session's
 * "月の鍵" flag is true, and opening it uses up the key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameExtention;
using EscapeSystem;
using UI;

public class GameStage01 : BaseGameManager
{
	Up3DObjEvent moonkey;
	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());
		//背景初期化
		moonkey = GetUpScreen.GetUpObjEvent("ミニテーブル","St01月の鍵");
		moonkey.IsActive = true;
	}
	protected override IEnumerator IFadeEnd()
	{
		yield return StartCoroutine(base.IFadeEnd());
	}

	public void OnGetMoonKey()
	{
		GetBgObj.GetBgObjEvent("01","月の鍵").IsActive = false;
		moonkey.IsActive = false;
		GetItem.ItemGet("St01_item_key","月の鍵",true);
		GetUpScreen.Show("月の鍵");
	}

	protected override void EscapeDoorOpen(bool isfirst = true)
	{
		if(!Session.GetBoolean("月の鍵",false))
			return;
		AudioController.Play("Key_Use");
		GetItem.ItemUsed("月の鍵");
		base.EscapeDoorOpen();
	}
}
