/*
 * Runs stage two, an egg puzzle. After base init, the eggs and knife are shown in their close-ups.
 * Picking each one up hides it and grants the item. Cutting an egg needs the knife flag, works
 * once per egg, and plays that egg's break animation. Cutting the key egg and then tapping it
 * again gives the moon key, which the escape door needs, as in stage one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameExtention;
using EscapeSystem;
using UI;

public class GameStage02 : BaseGameManager
{
	/// <summary>
	/// Filled in IInit in a fixed order: index 0 is "偽物の卵A", 1 is "偽物の卵B" and 2 is "鍵入り卵". The
	/// knife handlers index it by that order.
	/// </summary>
	List<Up3DObj> upegges = new List<Up3DObj>();

	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());
		//背景初期化
		//①卵置物
		GetUpScreen.GetUpObjEvent("キッチン中央", "鍵入りの卵").IsActive = true;
		GetUpScreen.GetUpObjEvent("冷蔵庫", "偽物の卵").IsActive = true;

		//②ナイフ
		GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "ナイフ").IsActive = true;

		//③卵の上段オブジェクト
		upegges.Add(GetUpScreen.GetUpObj("偽物の卵A"));
		upegges.Add(GetUpScreen.GetUpObj("偽物の卵B"));
		upegges.Add(GetUpScreen.GetUpObj("鍵入り卵"));
	}
	protected override IEnumerator IFadeEnd()
	{
		yield return StartCoroutine(base.IFadeEnd());
	}

	protected override void EscapeDoorOpen(bool isfirst = true)
	{
		if(!Session.GetBoolean("月の鍵",false))
			return;
		AudioController.Play("Key_Use");
		GetItem.ItemUsed("月の鍵");
		base.EscapeDoorOpen();
	}

	public void OnGetDummyEgg()
	{
		GetBgObj.GetBgObjEvent("04","偽物の卵").IsActive = false;
		GetItem.ItemGet("St02_item_Eggs_a","偽物の卵A",true);
		GetUpScreen.Show("偽物の卵A");
	}
	public void OnGetFridgeinDummyEgg()
	{
		GetUpScreen.GetUpObjEvent("冷蔵庫","偽物の卵").IsActive = false;
		GetItem.ItemGet("St02_item_Eggs_02_a","偽物の卵B",true);
		GetUpScreen.Show("偽物の卵B");
		GetUpScreen.SelectShow("偽物の卵B");
	}
	public void OnGetKeyEgg()
	{
		GetUpScreen.GetUpObjEvent("キッチン中央","鍵入りの卵").IsActive = false;
		GetBgObj.GetBgObjEvent("03","鍵入り卵").IsActive = false;
		GetItem.ItemGet("St02_item_Eggs_c","鍵入り卵",true);
		GetUpScreen.Show("鍵入り卵");
	}
	public void OnGetKnife()
	{
		GetUpScreen.GetUpObjEvent("テーブルの俯瞰","ナイフ").IsActive = false;
		GetBgObj.GetBgObjEvent("07","ナイフ").IsActive = false;
		GetItem.ItemGet("St02_item_Knife_a","ナイフ",true);
		GetUpScreen.Show("ナイフ");
	}
	public void OnDummyEggAKnife()
	{
		// Needs the knife flag and no earlier cut of this egg, so a second attempt does nothing.
		if(!Session.GetBoolean("ナイフ",false) || Session.GetBoolean("偽物の卵Aにナイフ",false))
			return;
		AudioController.Play("St02_Egg-break");
		Session.SetBoolean("偽物の卵Aにナイフ",true);
		GetItem.ItemUsedToFrame("ナイフ");
		GetItem.ItemUsed("偽物の卵A");
		// The rotation is reset and the object type changed before the break animation plays.
		upegges[0].LocalRotation = Quaternion.identity;
		upegges[0].upobjtype = Up3DObj.UpObjType.Obj;
		GetUpScreen.SelectShow("偽物の卵A");
		upegges[0].AnimationPlay(0,"割れる");
	}
	public void OnDummyEggBKnife()
	{
		if(!Session.GetBoolean("ナイフ",false) || Session.GetBoolean("偽物の卵Bにナイフ",false))
			return;
		AudioController.Play("St02_Egg-break");
		Session.SetBoolean("偽物の卵Bにナイフ",true);
		GetItem.ItemUsedToFrame("ナイフ");
		GetItem.ItemUsed("偽物の卵B");
		upegges[1].LocalRotation = Quaternion.identity;
		upegges[1].upobjtype = Up3DObj.UpObjType.Obj;
		GetUpScreen.SelectShow("偽物の卵B");
		upegges[1].AnimationPlay(0,"割れる");
	}
	public void OnKeyEggKnife()
	{
		// Once the key egg has been cut, a further call hands out the moon key instead of cutting
		// again.
		if(Session.GetBoolean("鍵入り卵にナイフ",false))
		{
			OnGetMoonKey();
			return;
		}
		if(!Session.GetBoolean("ナイフ",false))
		    return;

        AudioController.Play("St02_Egg-break");
        Session.SetBoolean("鍵入り卵にナイフ",true);
		GetItem.ItemUsedToFrame("ナイフ");
		GetItem.ItemUsed("鍵入り卵");
		// After the egg is used, an item named "鍵入り卵" is granted again under the
		// "St02_item_Eggs_b" identifier.
		GetItem.ItemGet("St02_item_Eggs_b","鍵入り卵",true);
		upegges[2].LocalRotation = Quaternion.identity;
		upegges[2].upobjtype = Up3DObj.UpObjType.Obj;
		GetUpScreen.SelectShow("鍵入り卵");
		upegges[2].AnimationPlay(0,"割れる");
	}
	public void OnGetMoonKey()
	{
		// The moon key is granted under the same "St01_item_key" identifier that stage one uses.
		GetItem.ItemUsed("鍵入り卵");
		GetItem.ItemGet("St01_item_key","月の鍵",true);
		GetUpScreen.Show("月の鍵");
		GetUpScreen.SelectShow("月の鍵");
	}
}
