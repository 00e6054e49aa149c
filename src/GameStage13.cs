/*
 * Runs stage 13: a CD hidden behind two clothes, a PC display, and a texture ten-key with the
 * answer {2,0,1,3}. IInit wraps the T-shirt and the dress in TweenObj position tweens, and each
 * tween's finish callback clears that item's IsColl. The clothes must be moved in order: the dress
 * moves only after the T-shirt has finished, and the CD can be taken only after the dress has
 * finished. A correct ten-key entry sets the session flag "正解", which the escape door requires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameExtention;
using EscapeSystem;

///<summary>
///メインクラス
///シナリオ<第0話>MusicStand
///</summary>

public class GameStage13 : BaseGameManager
{
	private Up3DObjEvent itemcd;
	private Up3DObjEvent display;
	private List<TweenObj> cloths = new List<TweenObj>();
	private TextureTenkey tenkey;
	private List<int> answers = new List<int>() { 2, 0, 1, 3 };

	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());

		itemcd = GetUpScreen.GetUpObjEvent("クローゼットの扉", "CD");
		display = GetUpScreen.GetUpObjEvent("PC", "ディスプレイ");

		cloths.Add(new TweenObj(GetUpScreen.GetUpObjEvent("クローゼットの扉", "Tシャツ").CacheGameObject));
		cloths.Add(new TweenObj(GetUpScreen.GetUpObjEvent("クローゼットの扉", "ドレス").CacheGameObject));

		// Each finish callback clears IsColl, and that cleared IsColl is what OnCloths2 and
		// OnGetCD check.
		cloths[0].InitPosition(0.25f);
		cloths[0].SetFinishEvent(TweenObj.Type.Position, Cloths1TweenFinish);
		cloths[1].InitPosition(0.25f);
		cloths[1].SetFinishEvent(TweenObj.Type.Position, Cloths2TweenFinish);

		tenkey = GetUpScreen.GetUpObjComponent<TextureTenkey>("テンキー", string.Empty);
		tenkey.SetEvent(TenkeyEvent);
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

	//PC俯瞰
	public void OnPC()
	{
		GetUpScreen.Show("PC");
	}

	//PC俯瞰・本体
	public void OnUpPC()
	{
		// Requires the "CD" flag; the display is shown and the CD is used up.
		if (!Session.GetBoolean("CD", false))
			return;

		display.IsActive = true;
		GetItem.ItemUsed("CD");
	}

	public void OnCloths1()
	{
		cloths[0].Play(TweenObj.Type.Position, true);
	}

	void Cloths1TweenFinish()
	{
		cloths[0].IsColl = false;
	}

	public void OnCloths2()
	{
		// The dress cannot move until the T-shirt tween has finished.
		if (cloths[0].IsColl)
			return;

		cloths[1].Play(TweenObj.Type.Position, true);
	}

	void Cloths2TweenFinish()
	{
		cloths[1].IsColl = false;
	}

	//アイテムCD入手
	public void OnGetCD()
	{
		// The CD cannot be taken until the dress tween has finished.
		if (cloths[1].IsColl)
			return;

		AudioController.Play("St13_Mouth");
		itemcd.IsActive = false;
		GetItem.ItemGet("St13_item_CD_a", "CD", true);
		GetUpScreen.Show("CD");
	}

	//テンキー拡大
	public void OnTenkey()
	{
		GetUpScreen.Show("テンキー");
	}

	void TenkeyEvent(List<int> pushedkeys)
	{
		if (Session.GetBoolean("正解", false))
			return;

		// On a wrong entry the pad is reset and the red lamp runs as a coroutine; input after the
		// puzzle is solved is ignored above.
		if(!MyExtention.ListEqual(pushedkeys,answers))
		{
			tenkey.Init();
			StartCoroutine(tenkey.ITenkeyLampActive(Tenkey.TenkeyLamp.Red));
		}
		else
		{
			Session.SetBoolean("正解", true);
			tenkey.SetLampActive(Tenkey.TenkeyLamp.Green, true);

			// The lock is held through the 0.5 s delay and the closing of every close-up, and is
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
