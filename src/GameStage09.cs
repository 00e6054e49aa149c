/*
 * Runs the stage 9 light puzzle. IInit collects the background state objects, the close-up objects
 * and the ElectricLight component, then registers ElectricLightEvent and ElectricLightEndEvent on
 * that component. The player takes a bulb, places it in the right socket, and from then on the
 * three bulbs can be clicked. When ElectricLight reports counts equal to answers, the session flag
 * "正解" is set. That flag then controls the end event, the escape door and the half-open door on
 * background 05.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameExtention;
using EscapeSystem;

///<summary>
///メインクラス
///シナリオ<第9話>DisplayPower
///</summary>

public class GameStage09 : BaseGameManager
{
	/// <summary>
	/// Index 0 is 状態1 and index 1 is 状態2; ActiveChange calls below pass them in that order, so the
	/// list order matters.
	/// </summary>
	private List<BgObjEvent> bg01 = new List<BgObjEvent>();
	private List<BgObjEvent> bg07 = new List<BgObjEvent>();
	private List<BgObjEvent> bg08 = new List<BgObjEvent>();
	private Up3DObjEvent clothes;
	private Up3DObjEvent itemlight;
	private Up3DObjEvent uplight;
	private Up3DObjEvent upsocket;
	private ElectricLight electriclight;
	private List<Up3DObjEvent> lights = new List<Up3DObjEvent>();
	/// <summary>
	/// Compared element by element with the counts ElectricLight passes to ElectricLightEvent; for
	/// example {0,2,1} solves the puzzle and {0,1,2} does not.
	/// </summary>
	private List<int> answers = new List<int>() { 0, 2, 1 };//電球正解の順

	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());

		//背景オブジェクト初期化
		for (int i = 1; i <= 2; i++)
		{
			bg01.Add(GetBgObj.GetBgObjEvent("01", PublicMethod.StringBuild("状態", i)));
		}

		for (int i = 1; i <= 3; i++)
		{
			bg07.Add(GetBgObj.GetBgObjEvent("07", PublicMethod.StringBuild("状態", i)));
		}

		for (int i = 1; i <= 2; i++)
		{
			bg08.Add(GetBgObj.GetBgObjEvent("08", PublicMethod.StringBuild("状態", i)));
		}

		//拡大オブジェクト初期化
		clothes = GetUpScreen.GetUpObjEvent("クローゼットの扉", "St09服");
		clothes.IsActive = true;
		itemlight = GetUpScreen.GetUpObjEvent("キッチン中央", "St09電球");
		itemlight.IsActive = true;
		uplight = GetUpScreen.GetUpObjEvent("電灯", "右");//非表示電球
		upsocket = GetUpScreen.GetUpObjEvent("電灯", "右のソケット");
		electriclight = GetUpScreen.GetUpObjComponent<ElectricLight>("電灯", string.Empty);
		electriclight.SetEvent(ElectricLightEvent);
		electriclight.SetEndEvent(ElectricLightEndEvent);

		lights.Add(GetUpScreen.GetUpObjEvent("電灯", "左の電球"));
		lights.Add(GetUpScreen.GetUpObjEvent("電灯", "中央の電球"));
		lights.Add(GetUpScreen.GetUpObjEvent("電灯", "右の電球"));
		// The bulbs stay unclickable until OnUpRightSocket turns their colliders back on.
		lights.ForEach(light => light.GetColl.enabled = false);
	}

	protected override IEnumerator IFadeEnd()
	{
		yield return StartCoroutine(base.IFadeEnd());
	}

	protected override void EscapeDoorOpen(bool isfirst = true)
	{
		// Nothing happens until the puzzle is solved; the base call receives false for isfirst.
		if (!Session.GetBoolean("正解", false))
			return;

		base.EscapeDoorOpen(false);
	}

	protected override void BgMovedEvent(string bgtag)
	{
		// Runs only when the destination tag contains "05", and only after the puzzle is solved.
		if (bgtag.Contains("05"))
		{
			if (!Session.GetBoolean("正解", false))
				return;

			//脱出扉半開き
			GetObjReference.GetEscapeDoor.SetHalfOpen();
		}
	}

	//アイテム「電球」入手
	public void OnGetLight()
	{
		itemlight.IsActive = false;
		GetItem.ItemGet("St09_item_LightTriangul_a", "電球", true);
		GetUpScreen.Show("電球");
	}

    public void OnElectricLight()
    {
		// After the puzzle is solved, tapping the light no longer opens its close-up.
		if (Session.GetBoolean("正解", false))
			return;

		GetUpScreen.Show("電灯");
	}

	public void OnUpRightSocket()
	{
		// Requires the "電球" session flag; without it the socket tap is ignored.
		if (!Session.GetBoolean("電球", false))
			return;

		// Turning off the socket collider stops the bulb from being placed twice, and bg07 moves
		// from 状態1 to 状態2.
		upsocket.GetColl.enabled = false;
		ActiveChange(bg07[0], bg07[1]);
		uplight.IsActive = true;
		GetItem.ItemUsed("電球");
		GetUpScreen.SelectShow("電灯");

		// The bulb colliders come back one frame after the close-up switch, not in the same frame.
		CoroutineCommon.CallWaitForOneFrame(() => lights.ForEach(light => light.GetColl.enabled = true));
	}

	void ElectricLightEvent(List<int> pointcounts)
	{
		if (Session.GetBoolean("正解", false))
			return;

		// Counts are ignored until the placed bulb is visible, which means OnUpRightSocket has
		// run.
		if (!uplight.IsActive)
			return;

		//正解チェック
		if (MyExtention.ListEqual(pointcounts, answers))
		{
			Session.SetBoolean("正解", true);
		}
	}

	void ElectricLightEndEvent()
	{
		// This assumes bg07 is already in 状態2 from OnUpRightSocket, because it moves it on to 状態3.
		if (!Session.GetBoolean("正解", false))
			return;

		ActiveChange(bg01[0], bg01[1]);
		ActiveChange(bg07[1], bg07[2]);
		ActiveChange(bg08[0], bg08[1]);
		GetUpScreen.AllClose();
	}
}
