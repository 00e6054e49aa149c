/*
 * Runs a stage where the player removes a miniature roof, takes a small chest of drawers whose
 * three drawers toggle open and shut, and solves a slider puzzle that opens the exit. While the
 * "ミニハウスの俯瞰" hotspot is inactive, the sub camera is framed on the mini table from tableset_camera.
 * Closing a view in that state re-enables the hotspot and reshows the table. openflags records
 * which drawers are open, so each tap plays either that drawer's opening clip or "逆再生" on the
 * drawer's own animation layer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;

public class GameStage20 : BaseGameManager {

	/// <summary>
	/// Each drawer owns a distinct bit, so open states combine: Top and Bottom open together give
	/// 5.
	/// </summary>
	[Flags]
	private enum OpenFlags {
		Top = 1 << 0,
        Middle = 1 << 1,
        Bottom = 1 << 2,
    }

	[SerializeField] private Up3DObj.CameraData tableset_camera = null;
	
	private OpenFlags openflags = 0;

	private BgObjEvent bg_roof = null;
	private Up3DObj minishelf = null;
	private Up3DObj minitable = null;
	private Up3DObjEvent itemminishelf = null;
	private Up3DObjEvent minihouseover = null;
	private Up3DObjEvent roof = null;
	private SliderTab slidertab = null;
	/// <summary>
	/// Slider positions that SliderTabEvent compares against with ListEqual, in order.
	/// </summary>
	private List<int> answers = new List<int>(){2,1,3,0};

	private Transform init_obj3d_camera = null;
	
	protected override IEnumerator IInit () {

		yield return StartCoroutine(base.IInit());
		
		// Saved so OnMiniHouseOver can reparent the sub camera back under it after framing the
		// table.
		init_obj3d_camera = GetCameraCon.transform;

		bg_roof = GetBgObj.GetBgObjEvent("01", "屋根");
		minishelf = GetUpScreen.GetUpObj("ミニタンス");
		minitable = GetUpScreen.GetUpObj("ミニテーブル");

		roof = GetUpScreen.GetUpObjEvent("ミニテーブル", "屋根");
		itemminishelf = GetUpScreen.GetUpObjEvent("ミニテーブル", "ミニタンス");
		minihouseover = GetUpScreen.GetUpObjEvent("ミニテーブル", "ミニハウスの俯瞰");
		
		slidertab = GetUpScreen.GetUpObjComponent<SliderTab>("スライダー");
		slidertab.SetEvent(SliderTabEvent);

	}

	protected override IEnumerator IFadeEnd () {

		yield return StartCoroutine(base.IFadeEnd());

	}
	
	protected override void EscapeDoorOpen (bool isfirst = true) {

		if (!Session.GetBoolean("正解", false)) return;

		base.EscapeDoorOpen();

	}

	protected override void UpShowEvent (string upobjtag) {

		base.UpShowEvent(upobjtag);

		// Showing the chest treats every drawer as closed again.
		if (upobjtag == "ミニタンス") openflags = 0;
		
	}
	protected override bool UpCloseEvent(string upobjtag) {

		// Whatever BacMiniHouse returns is passed straight back to the base close handling.
		return BacMiniHouse(upobjtag);

	}
	protected override void UpAllCloseEvent(string upobjtag) {

		if (upobjtag == "ミニテーブル" && !minihouseover.IsActive) {

			minihouseover.IsActive = true;
			GetUpScreen.Show("ミニテーブル");
			
		}
	}
	
	/// <summary>
	/// Returns true only after it has reshown the table itself while the table view was zoomed.
	/// Closing the table restores the overview hotspot. Closing the chest reshows the table and
	/// zooms again through OnMiniHouseOver. Every other case returns false.
	/// </summary>
	private bool BacMiniHouse (string upobjtag) {

		if (upobjtag == "ミニテーブル") {

			if (!minihouseover.IsActive) {
				
				minihouseover.IsActive = true;
				GetUpScreen.Show("ミニテーブル");

				return true;

			}

		} else if (upobjtag == "ミニタンス") {

			if (!minihouseover.IsActive) {

				GetUpScreen.Show("ミニテーブル");
				OnMiniHouseOver();

				return true;

			}

		}

		return false;

	}

	public void OnMiniHouseOver () {
		
		minihouseover.IsActive = false;
		// Parenting the camera to the table first makes the stored local position and rotation
		// relative to the table. After that it is reparented under the camera transform saved in
		// IInit.
		GetCameraCon.GetSubCamera.Parent = minitable.CacheTransform;
		GetCameraCon.GetSubCamera.LocalPosition = tableset_camera.GetPosition;
		GetCameraCon.GetSubCamera.LocalRotation = tableset_camera.GetQuaternion;
		GetCameraCon.GetSubCamera.FOV = tableset_camera.GetFOV;
		GetCameraCon.GetSubCamera.Parent = init_obj3d_camera;

	}

	/// <summary>
	/// ミニハウス俯瞰→ミニハウス
	/// </summary>
	public void OnMiniHouse () {

		GetUpScreen.Show("ミニハウス");

	}

	/// <summary>
	/// 屋根を取り除く
	/// </summary>
	public void OnRoof () {

		AudioController.Play("St20_House_Open");

		// "屋根無し" is the flag OnGetShelf checks before the chest can be taken.
		Session.SetBoolean("屋根無し", true);
		bg_roof.IsActive = true;
		roof.IsActive = false;
		// Re-enabling the overview hotspot returns the table to its overview state once the roof
		// is off.
		minihouseover.IsActive = true;

	}

	/// <summary>
	/// ミニタンス俯瞰→ミニタンス
	/// </summary>
	public void OnGetShelf () {

		// The chest can be taken only after the roof is off.
		if (!Session.GetBoolean("屋根無し", false)) return;

		itemminishelf.IsActive = false;
		GetItem.ItemGet("St20_Item_Shelf", "ミニタンス");

		GetUpScreen.Show("ミニタンス");

	}

	/// <summary>
	/// 引き出し開ける
	/// </summary>
	public void OnTopDrawer () {

		AnimaSwitch(OpenFlags.Top, 0, "上段");

	}

	/// <summary>
	/// 引き出し開ける
	/// </summary>
	public void OnMiddleDrawer () {

		AnimaSwitch(OpenFlags.Middle, 1, "中段");

	}

	/// <summary>
	/// 引き出し開ける
	/// </summary>
	public void OnBottomDrawer () {

		AnimaSwitch(OpenFlags.Bottom, 2, "下段");

	}


	private void AnimaSwitch (OpenFlags value, int layer, string animaname) {

		// With openflags = Top (1), tapping the middle drawer finds bit 2 unset, plays "中段" on
		// layer 1 and sets the flags to 3. Tapping it again clears bit 2, leaving 1, and plays
		// "逆再生".
		if (!openflags.HasFlag(value)) {

			AudioController.Play("St20_Self_Open");
			openflags |= value;
			minishelf.AnimationPlay(layer, animaname);

		} else {

			openflags &= ~value;
			minishelf.AnimationPlay(layer, "逆再生");

		}

	}

	/// <summary>
	/// スライダー
	/// </summary>
	public void OnSliderTab () {
		GetUpScreen.Show("スライダー");
	}
	private void SliderTabEvent (List<int> slidtabs) {
		
		// On a mismatch the red lamp flashes; nothing is reset here.
		if (!slidtabs.ListEqual(answers)) {
			
			StartCoroutine(slidertab.ITenkeyLampActive(SliderTab.Lamp.Red));
			
		} else {
			
			Session.SetBoolean("正解", true);
			slidertab.SetLampActive(SliderTab.Lamp.Green, true);
			// Input is locked while the half-second delay runs. Every close-up is then closed and
			// input is unlocked one frame later.
			UpLockActive(true);

			CoroutineCommon.CallWaitForSeconds(0.5f, () => {

				GetUpScreen.AllClose();

				CoroutineCommon.CallWaitForOneFrame(() => UpLockActive(false));

			});
			
		}
		
	}
	
}
