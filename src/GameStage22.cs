/*
 * Runs a safe-cracking stage: the player finds a dial, fits it to the safe, and turns four wheels
 * until their positions match answers. A match plays the opening animation and exposes the moon
 * key needed for the exit. The three entries in safes act as progress markers (dial fitted, safe
 * opened, key taken), and later handlers test their IsActive values. Each turn locks input and
 * animates the wheel for a quarter second in a coroutine, then unlocks and checks the combination.
 * Close handlers restore the zoomed safe-front view through safe_front and OnSafeFront.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;

public class GameStage22 : BaseGameManager {

	[SerializeField] private Up3DObj.CameraData safe_camera = null;

	private List<BgObjEvent> safes = new List<BgObjEvent>();
	private Up3DObj up_minitable = null;
	private Up3DObjEvent up_safe = null;
	private Up3DObjEvent item_dial = null;
	private Up3DObjEvent item_key = null;
	/// <summary>
	/// Index 0 is the fitted dial, indices 1–4 are the turnable wheels, and index 5 is the dial set
	/// shown before fitting.
	/// </summary>
	private List<Up3DObjEvent> dials = new List<Up3DObjEvent>();
	/// <summary>
	/// One position per wheel 1–4, each in 0–7; wheel n is stored at n − 1.
	/// </summary>
	private List<int> dialcounts = new List<int>(){0,0,0,0};
	private List<int> answers = new List<int>(){1,7,5,3};

	private Up3DObjEvent safe_front = null;
	
	private Transform init_obj3d_camera = null;

	private List<ItemInfo> dialinfos = new List<ItemInfo>();
	
	protected override IEnumerator IInit () {

		yield return StartCoroutine(base.IInit());

		init_obj3d_camera = GetCameraCon.transform;

		safes.Add(GetBgObj.GetBgObjEvent("01", "取手"));
		safes.Add(GetBgObj.GetBgObjEvent("01", "開ける"));
		safes.Add(GetBgObj.GetBgObjEvent("01", "鍵ゲット"));
		
		up_minitable = GetUpScreen.GetUpObj("ミニテーブル");
		
		item_dial = GetUpScreen.GetUpObjEvent("クローゼットの引き出し", "ダイヤル");
		item_key = GetUpScreen.GetUpObjEvent("ミニテーブル", "月の鍵");
		dials.Add(GetUpScreen.GetUpObjEvent("ミニテーブル", "ダイヤル"));
		dials.Add(GetUpScreen.GetUpObjEvent("ミニテーブル", "ダイヤル1"));
		dials.Add(GetUpScreen.GetUpObjEvent("ミニテーブル", "ダイヤル2"));
		dials.Add(GetUpScreen.GetUpObjEvent("ミニテーブル", "ダイヤル3"));
		dials.Add(GetUpScreen.GetUpObjEvent("ミニテーブル", "ダイヤル4"));
		dials.Add(GetUpScreen.GetUpObjEvent("ミニテーブル", "ダイヤル一式"));
		safe_front = GetUpScreen.GetUpObjEvent("ミニテーブル", "金庫正面");
		
		up_safe = GetUpScreen.GetUpObjEvent("ミニテーブル", "金庫");
		up_safe.SetAnimationEvent(SafeAnimaEnd);

	}

	protected override IEnumerator IFadeEnd () {
		
		yield return StartCoroutine(base.IFadeEnd());

	}

	
	protected override void EscapeDoorOpen (bool isfirst = true) {

		if (!Session.GetBoolean("月の鍵", false)) return;

		GetItem.ItemUsed("月の鍵");
		base.EscapeDoorOpen();

	}

	protected override bool UpCloseEvent (string upobjtag) {

		return BacMinitableSet(upobjtag);

	}
	
	protected override void UpShowEvent (string upobjtag) {

		base.UpShowEvent(upobjtag);

		// Once the safe is open, reopening the table replays "開ける1" so the safe shows as open.
		if (upobjtag == "ミニテーブル" && safes[1].IsActive) {
			up_safe.AnimationPlay(0, "開ける1");
		}
		
	}
	protected override void UpAllCloseEvent (string upobjtag) {

		if (upobjtag == "ミニテーブル" && !safe_front.IsActive) {
			
			safe_front.IsActive = true;
			GetUpScreen.Show("ミニテーブル");
			
		}

	}
	
	private bool BacMinitableSet (string upobjtag) {

		// The dial and key close-ups return to the zoomed safe view, not straight out.
		if (upobjtag.MultipleContains("ダイヤル", "鍵")) {

			if (!safe_front.IsActive) {
				
				GetUpScreen.Show("ミニテーブル");
				OnSafeFront();
				
				return true;

			}

		} else if (upobjtag == "ミニテーブル") {

			if (!safe_front.IsActive) {

				safe_front.IsActive = true;
				GetUpScreen.Show("ミニテーブル");

				return true;

			}

		}

		return false;

	}
	
	/// <summary>
	/// 金庫前見る
	/// </summary>
	public void OnSafeFront () {

		safe_front.IsActive = false;
		GetCameraCon.GetSubCamera.Parent = up_minitable.CacheTransform;
		GetCameraCon.GetSubCamera.LocalPosition = safe_camera.GetPosition;
		GetCameraCon.GetSubCamera.LocalRotation = safe_camera.GetQuaternion;
		GetCameraCon.GetSubCamera.FOV = safe_camera.GetFOV;
		GetCameraCon.GetSubCamera.Parent = init_obj3d_camera;

	}

	/// <summary>
	/// ダイヤル取得
	/// </summary>
	public void OnGetDial () {

		item_dial.IsActive = false;
		GetItem.ItemGet("St22_Item_Dial", "ダイヤル");

		GetUpScreen.Show("ダイヤル");

	}

	/// <summary>
	/// テーブルの俯瞰→金庫箱
	/// </summary>
	public void OnSafe () {

		// The dial can be fitted only once, and only while the player holds it.
		if (safes[0].IsActive) return;
		if (!Session.GetBoolean("ダイヤル", false)) return;

		GetItem.ItemUsed("ダイヤル");

		safes[0].IsActive = true;
		// Showing dials[0] and hiding dials[5] swaps the display to the fitted dial.
		dials[0].IsActive = true;
		dials[5].IsActive = false;

	}

	/// <summary>
	/// ダイヤルを回す
	/// </summary>
	public void OnDial1 () {
		DialRotaton(1);
	}
	public void OnDial2 () {
		DialRotaton(2);
	}
	public void OnDial3 () {
		DialRotaton(3);
	}
	public void OnDial4 () {
		DialRotaton(4);
	}
	private void DialRotaton (int index) {

		if (Session.GetBoolean("正解", false)) return;

		AudioController.Play("St20_House_Open");

		UpLockActive(true);
		// Disabling this wheel's collider stops it being turned again before its animation ends.
		dials[index].GetColl.enabled = false;

		// Positions wrap after eight steps of 45°: position 3 becomes 4 (target −180°), and 7
		// becomes 0.
		dialcounts[index - 1] = dialcounts[index - 1] < 7 ? dialcounts[index - 1] + 1 : 0; 
		StartCoroutine(IDialRotaton(index, Quaternion.Euler(0, 0, dialcounts[index - 1] * -45f)));

	}
	private IEnumerator IDialRotaton (int index, Quaternion to) {

		var starttime = Time.timeSinceLevelLoad;
		var diff = Time.timeSinceLevelLoad - starttime;
		
		var dial = dials[index].CacheTransform;
		var interval = 0.25f;

		while (diff <= interval) {

			diff = Time.timeSinceLevelLoad - starttime;

			// Each frame lerps from the current rotation toward the target with t = diff /
			// interval. Once diff passes 0.25 s, t reaches at least 1, so the last step lands
			// exactly on the target.
			dial.localRotation = Quaternion.Lerp(dial.localRotation, to, diff / interval);
        
			yield return null;
                
		}

		dials[index].GetColl.enabled = true;
		UpLockActive(false);

		// The combination is checked after each completed turn, with all four positions compared
		// in order.
		if (dialcounts.ListEqual(answers)) {

			AudioController.Play("St22_Safebox_Open");

			Session.SetBoolean("正解", true);
			UpLockActive(true);
			
			up_safe.AnimationPlay(0, "開ける");

		}

	}
	private void SafeAnimaEnd () {
		// One frame after the opening animation ends, the safe is marked open (safes[1]) and input
		// is released.
		CoroutineCommon.CallWaitForOneFrame(() => {
			safes[1].IsActive = true;
            UpLockActive(false);
        });
	}

	public void OnGetKey () {
		
		// The key can be taken only after the safe is marked open.
		if (!safes[1].IsActive) return;

		safes[2].IsActive = true;
		item_key.IsActive = false;
		
		GetItem.ItemGet("St01_item_key", "月の鍵");
		GetUpScreen.Show("月の鍵");

	}

}
