/*
 * Runs a stage where three toys and a battery are collected and placed on a pedestal with three
 * points: right, centre and left. Once the battery is in and the points hold "車", "自転車", "バス" in
 * that order, the pedestal opens and the moon key becomes collectable for the exit. Each toy moves
 * between inventory and scene by reparenting its Up3DObjEvent under a point's transform or back
 * under toyparent. A point's child count is the only record of what sits on it. Close handlers
 * restore the zoomed pedestal view through standover and OnStandOver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;

public class GameStage21 : BaseGameManager {

	[SerializeField] private Up3DObj.CameraData stand_camera = null;
	
	private List<BgObjEvent> bg_toys = new List<BgObjEvent>();
	private List<BgObjEvent> bg_stands = new List<BgObjEvent>();
	private BgObjEvent bg_standon = null;
	private Up3DObj uptable = null;
	private Up3DObjEvent itemkey = null;
	private Up3DObjEvent itembattery = null;
	private List<Up3DObjEvent> itemtoys = new List<Up3DObjEvent>();
	private List<Up3DObjEvent> toys = new List<Up3DObjEvent>();
	private List<Up3DObjEvent> toy_points = new List<Up3DObjEvent>();
	private Transform toyparent = null;
	private Up3DObjEvent numbershow = null;
	
	private Up3DObjEvent stand = null;
	private Up3DObjEvent battery = null;
	private Up3DObjEvent standover = null;
	
	private Tenkey tenkey = null;
	private List<Up3DObjEvent> hints = new List<Up3DObjEvent>();
	/// <summary>
	/// Compared in toy_points order (right, centre, left), so the right point must hold "車", the
	/// centre "自転車" and the left "バス".
	/// </summary>
	private List<string> answers = new List<string>(){"車","自転車","バス"};

	/// <summary>
	/// Gets one entry per pickup from the table in GetToy. UpAllCloseEvent passes it to ItemUsed
	/// and then ItemGet when the table view is closed unsolved.
	/// </summary>
	private List<ItemInfo> iteminfos = new List<ItemInfo>();

	private Transform init_obj3d_camera = null;
	
	protected override IEnumerator IInit () {

		yield return StartCoroutine(base.IInit());
		
		init_obj3d_camera = GetCameraCon.transform;

		bg_toys.Add(GetBgObj.GetBgObjEvent("01", "車"));
		bg_toys.Add(GetBgObj.GetBgObjEvent("01", "バス"));
		bg_toys.Add(GetBgObj.GetBgObjEvent("01", "自転車"));
		
		bg_stands.Add(GetBgObj.GetBgObjEvent("01", "おもちゃ置いた"));
		bg_stands.Add(GetBgObj.GetBgObjEvent("07", "おもちゃ置いた"));

		bg_standon = GetBgObj.GetBgObjEvent("07", "台座電源ON");
		uptable = GetUpScreen.GetUpObj("テーブルの俯瞰");

		itembattery = GetUpScreen.GetUpObjEvent("テーブルの仰視", "電池");
		itemkey = GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "月の鍵");
		// The key can't be clicked until StandAnimaEnd re-enables its collider after the pedestal
		// opens.
		itemkey.IsColl = false;
		itemtoys.Add(GetUpScreen.GetUpObjEvent("ミニテーブル", "車"));
		itemtoys.Add(GetUpScreen.GetUpObjEvent("ミニテーブル", "バス"));
		itemtoys.Add(GetUpScreen.GetUpObjEvent("ミニテーブル", "自転車"));
		toys.Add(GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "車"));
		toys.Add(GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "バス"));
		toys.Add(GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "自転車"));
		toy_points.Add(GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "右"));
		toy_points.Add(GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "中央"));
		toy_points.Add(GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "左"));
		// The shared parent of the points. Toys taken off a point are parked back under it.
		toyparent = toy_points[0].Parent;
		stand = GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "台座");
		stand.SetAnimationEvent(StandAnimaEnd);
		standover = GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "台座俯瞰");
		battery = GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "電池");
		numbershow = GetUpScreen.GetUpObjEvent("テーブルの俯瞰", "数字表示");

		

	}

	protected override IEnumerator IFadeEnd () {

		yield return StartCoroutine(base.IFadeEnd());

	}
	
	protected override void EscapeDoorOpen (bool isfirst = true) {

		if (!Session.GetBoolean("月の鍵", false)) return;

		AudioController.Play("Key_Use");

		GetItem.ItemUsed("月の鍵");
		base.EscapeDoorOpen();

	}

	protected override void UpShowEvent (string upobjtag) {

		base.UpShowEvent(upobjtag);

		if (upobjtag == "テーブルの俯瞰" && Session.GetBoolean("正解", false)) {
			// Once the puzzle is solved, reopening the table replays "開く 0" so the pedestal shows
			// as open.
			stand.AnimationPlay(0, "開く 0");
		}

	}
	protected override bool UpCloseEvent (string upobjtag) {

		return BackItemSet(upobjtag);

	}
	protected override void UpAllCloseEvent (string upobjtag) {

		if (upobjtag == "テーブルの俯瞰") {

			// After the key is taken, closing the table is left entirely to the base behaviour.
			if (Session.GetBoolean("鍵ゲット", false)) return;

			if (standover.IsActive) {

				if (Session.GetBoolean("正解", false)) return;

				// When the table is closed unsolved, the collected toys are handed back, and every
				// toy in the scene is returned to toyparent and hidden.
				GetItem.ItemUsed(iteminfos);
				GetItem.ItemGet(iteminfos);
				toys.ForEach((Up3DObjEvent toy) => {
					toy.Parent = toyparent;
					toy.IsActive = false;
				});
			} else {
				standover.IsActive = true;
				GetUpScreen.Show("テーブルの俯瞰");
			}

		}

	}
	
	private bool BackItemSet (string upobjtag) {

		// The toy and battery close-ups return to the zoomed pedestal view, not straight out,
		// until the key is taken.
		if (upobjtag.MultipleContains("車", "バス", "自転車", "電池")) {

			if (Session.GetBoolean("鍵ゲット", false)) return false;

			if (!standover.IsActive) {

				GetUpScreen.Show("テーブルの俯瞰");
				OnStandOver();

				return true;

			}

		} else if (upobjtag == "テーブルの俯瞰") {

			if (Session.GetBoolean("鍵ゲット", false)) return false;

			if (!standover.IsActive) {

				standover.IsActive = true;
				GetUpScreen.Show("テーブルの俯瞰");

				return true;

			}

		}

		return false;

	}

	/// <summary>
	/// 台座見る
	/// </summary>
	public void OnStandOver () {

		standover.IsActive = false;
		GetCameraCon.GetSubCamera.Parent = uptable.CacheTransform;
		GetCameraCon.GetSubCamera.LocalPosition = stand_camera.GetPosition;
		GetCameraCon.GetSubCamera.LocalRotation = stand_camera.GetQuaternion;
		GetCameraCon.GetSubCamera.FOV = stand_camera.GetFOV;
		GetCameraCon.GetSubCamera.Parent = init_obj3d_camera;

	}

	/// <summary>
	/// おもちゃを取る
	/// </summary>
	public void OnGetCar () {
		GetToy(0, "St21_Item_Car_a", "車");
	}
	public void OnGetBus () {
		GetToy(1, "St21_Item_Bus_a", "バス");
	}
	public void OnGetBike () {
		GetToy(2, "St21_Item_Bike_a", "自転車");
	}
	/// <summary>
	/// Marks the scene copies of the toy at index (0 car, 1 bus, 2 bike) as taken. It then adds the
	/// item and shows its close-up.
	/// </summary>
	private void GetToy (int index, string itemname, string upobjtag) {

		iteminfos.Add(new ItemInfo(itemname, upobjtag));

		bg_toys[index].IsActive = false;
		itemtoys[index].IsActive = false;
		
		GetItem.ItemGet(itemname, upobjtag);

		GetUpScreen.Show(upobjtag);

	}

	/// <summary>
	/// Points are listed right, centre, left, so the left stand is index 2.
	/// </summary>
	public void OnLeftStand () {
		SetToy(2);
	}
	public void OnCenterStand () {
		SetToy(1);
	}
	public void OnRightStand () {
		SetToy(0);
	}
	/// <summary>
	/// Tapping an empty point places a held toy there. Tapping an occupied point takes its toy back
	/// into the inventory. Both are ignored once the puzzle is solved.
	/// </summary>
	private void SetToy (int point) {

		if (Session.GetBoolean("正解", false)) return;
			
		var itemname = string.Empty;
		var index = -1;

		var childs = toy_points[point].CacheTransform.childCount;

		if (childs == 0) {

			// Held toys are tried in a fixed order: holding both the bus and the bike places the
			// bus first.
			if (Session.GetBoolean("車", false)) {
				itemname = "車";
				index = 0;
			} else if (Session.GetBoolean("バス", false)) {
				itemname = "バス";
				index = 1;
			} else if (Session.GetBoolean("自転車", false)) {
				itemname = "自転車";
				index = 2;
			}

			// Nothing is held, so the empty point stays empty.
			if (index == -1) return;

			AudioController.Play("St20_House_Open");
			
			// The toy is parented under the point and zeroed so it sits exactly on it. ToyCheck
			// then reads the point's child.
			toys[index].Parent = toy_points[point].CacheTransform;
			toys[index].LocalPosition = Vector3.zero;
			toys[index].IsActive = true;

			GetItem.ItemUsed(itemname);

			ToyCheck();

		} else {

			// The first child's eventtag identifies which toy is sitting on the point.
			var itemobj = toy_points[point].CacheTransform.GetChild(0).GetComponent<Up3DObjEvent>();

			if (itemobj == null) return;

			var spname = string.Empty;

			if (itemobj.eventtag == "車") {
				spname = "St21_Item_Car_a";
				itemname = "車";
				index = 0;
			} else if (itemobj.eventtag == "バス") {
				spname = "St21_Item_Bus_a";
				itemname = "バス";
				index = 1;
			} else if (itemobj.eventtag == "自転車") {
				spname = "St21_Item_Bike_a";
				itemname = "自転車";
				index = 2;
			}
			
			toys[index].Parent = toyparent;
			toys[index].IsActive = false;

			GetItem.ItemGet(spname, itemname);

			GetUpScreen.Show(itemname);

		}

	}

	/// <summary>
	/// 台座キー取得可能
	/// </summary>
	private void StandAnimaEnd () {

		bg_stands.ForEach((BgObjEvent bg_stand) => {
			bg_stand.IsActive = true;
		});
		// The key's collider is enabled only now, after the pedestal has finished opening.
		itemkey.IsColl = true;

		// Releases the lock taken in ToyCheck, one frame after the animation ends.
		CoroutineCommon.CallWaitForOneFrame(() => UpLockActive(false));

	}

	/// <summary>
	/// 月の鍵ゲット
	/// </summary>
	public void OnGetKey () {
		
		Session.SetBoolean("鍵ゲット", true);
		itemkey.IsActive = false;
		// Clearing standover keeps the close handlers from restoring the pedestal view after the
		// key is taken.
		standover.IsActive = false;

		GetItem.ItemGet("St01_item_key", "月の鍵");
		GetUpScreen.Show("月の鍵");
		GetUpScreen.SelectShow("月の鍵");

	}

	/// <summary>
	/// 電池取得
	/// </summary>
	public void OnGetBattery () {
		
		itembattery.IsActive = false;
		GetItem.ItemGet("St21_Item_Battery_a", "電池");
		GetUpScreen.Show("電池");
		
	}

	/// <summary>
	/// 電池セット
	/// </summary>
	public void OnSetBattery () {

		if (!Session.GetBoolean("電池", false)) return;

		AudioController.Play("St21_Battery");

		bg_standon.IsActive = true;
		battery.IsActive = true;
		numbershow.IsActive = true;
		GetItem.ItemUsed("電池");

		// The battery may be the last piece, so the placement is checked again here.
		ToyCheck();

	}

	/// <summary>
	/// おもちゃが全てセットされたかチェック
	/// </summary>
	private void ToyCheck () {

		// Gathers the tags of the placed toys in point order, skipping empty points.
		var checks = new List<string>();

		for (int i = 0; i < toy_points.Count; i++) {

			if (toy_points[i].CacheTransform.childCount > 0) {

				var childobj = toy_points[i].CacheTransform.GetChild(0).GetComponent<Up3DObjEvent>();

				if (childobj != null) checks.Add(childobj.eventtag);

			}

		}

		// Example: right "車", centre "自転車", left "バス" with the number display on gives three tags
		// equal to answers, so the pedestal opens. Two placed toys fail on the count check.
		if (checks.Count == answers.Count && numbershow.IsActive && checks.ListEqual(answers)) {

			AudioController.Play("Tenkey_Open");

			Session.SetBoolean("正解", true);

			UpLockActive(true);

			stand.AnimationPlay(0, "開く");

		}

	}
	
}
