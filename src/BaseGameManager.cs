/*
 * Sets up and runs a room-escape stage. Start streams assets, merges scenes, then awaits IInit and
 * IFadeEnd in turn, and only after that shows the two banner ads. IInit finds the child managers,
 * initialises those present, links the tool bar and up-screen callbacks to this class's virtual
 * hooks, and registers named events in GameInit. Update passes input on only once IFadeEnd has set
 * IsInit. Stage subclasses extend IInit, EscapeDoorOpen and the hooks; opening the escape door
 * locks the toolbar, background collisions and sub camera, runs escapedoor_event if set, then
 * opens the door.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UI;
using GameExtention;
using EscapeSystem;

public class BaseGameManager : Singleton<BaseGameManager>
{
	public bool IsInit { get; private set; }
	public UIManager GetUIManager { get; private set; }			//UI関係マネージャー
	public CameraController GetCameraCon { get; private set; }	//カメラ関連マネージャー
	public InputEventTrigger GetInputEvent { get; private set; }//入力イベントトリガー
	public BgObjManager GetBgObj { get; private set; }			//背景物関係マネージャー
	public UpScreenManager GetUpScreen { get; private set; }	//上段オブジェクト関連マネージャー
	public ItemManager GetItem { get; private set; }			//アイテム関係マネージャー
	protected CommonMethod GetCommonMethod { get; private set; }//汎用イベントメソッドスクリプト
	protected ObjReferenceGroup GetObjReference { get; private set; }//各ステージのオブジェクト初期化
	public bool IsPause { get; private set; }

	void OnDestroy()
	{
		// Session data is cleared when this manager is destroyed, so the flags the stages read and
		// set last only as long as this object.
		Session.AllDelete();
	}

	/// <summary>
	/// Each step is awaited before the next, so IInit runs only after SceneMerge has loaded the
	/// scenes; it looks up the UI scene through SceneMerge.GetScene.
	/// </summary>
	IEnumerator Start()
	{
		//アセットのストリーミング
		yield return AssetBundleData.AysncLoad();
		//シーンのマージ
		yield return SceneMerge.LoadScenes();
		//初期化
		yield return StartCoroutine(IInit());
		//フェード
		yield return StartCoroutine(IFadeEnd());
		//バナー広告表示
		if(AdManager.Instance != null)
		{
			AdManager.Instance.BannerShow("上段バナー");
			AdManager.Instance.BannerShow("下段バナー");
		}
	}

	protected virtual void Update()
	{
		// GetInputEvent is assigned in IInit, and IsInit turns true only at the end of IFadeEnd,
		// so no input is processed during loading or the fade.
		if(!IsInit) return;

		GetInputEvent.InputUpdate();
	}

	/// <summary>
	/// Every manager is optional: a missing one stays null and its Init is skipped. The (true)
	/// argument also finds inactive children. GameInit runs last because it uses GetBgObj,
	/// GetCommonMethod and GetObjReference.
	/// </summary>
	protected virtual IEnumerator IInit()
	{
		//使用クラスの取得と初期化
		//汎用イベントメソッド
		GetCommonMethod = GetComponentInChildren<CommonMethod>(true);
		if(GetCommonMethod != null) GetCommonMethod.Init(Instance);
		//カメラ
		GetCameraCon = GetComponentInChildren<CameraController>(true);
		if(GetCameraCon != null) GetCameraCon.Init();
		//背景物
		GetBgObj = GetComponentInChildren<BgObjManager>(true);
		if(GetBgObj != null) yield return StartCoroutine(GetBgObj.Init());
		//UI
		//シーン取得
		Scene ui_scene = SceneMerge.GetScene(nameof(UI));
		//シーンの中のrootで回す
		GameObject uiobj = ui_scene.GetRootGameObjects().Where(obj => obj.name == "UI Root").FirstOrDefault();
		//代入
		if(uiobj != null) GetUIManager = uiobj.GetComponent<UIManager>();
		//初期化と背景移動イベント登録
		if(GetUIManager != null)
		{
			GetUIManager.Init(Instance);
			// Background moves reported by the tool bar go to BgMovedEvent, which does nothing
			// unless a stage overrides it.
			GetUIManager.ToolBar.SetBgMoveDelegate(BgMovedEvent);
		}
		//上段オブジェクト
		GetUpScreen = GetComponentInChildren<UpScreenManager>(true);
		if(GetUpScreen != null) GetUpScreen.Init(Instance,UpShowEvent, UpCloseEvent, UpAllCloseEvent);
		//入力イベントトリガー
		GetInputEvent = GetComponentInChildren<InputEventTrigger>(true);
		if(GetInputEvent != null) GetInputEvent.Init(Instance);
		//アイテム関係
		GetItem = GetComponentInChildren<ItemManager>(true);
		if(GetItem != null) GetItem.Init(Instance);
		//ステージごとのオブジェクト取得
		GetObjReference = GetComponent<ObjReferenceGroup>();
		if(GetObjReference != null) GetObjReference.Init(Instance);
		//ゲーム別初期化
		GameInit();

		yield return null;
	}

	protected virtual IEnumerator IFadeEnd()
	{
		//非ゲーム、フェードイン
		CameraFade.IsFadeLock = false;
		// The fade unlock happens first; the bottom tool bar is enabled and IsInit set only after
		// CameraFade reports it is no longer active.
		yield return new WaitWhile(() => CameraFade.IsActive);
		//ロックフラグおろし
		GetUIManager.ToolBar.IsToolBarActive(ToolBarType.Bottom, true);
		IsInit = true;
	}

	/// <summary>
	/// IsPause changes only on a real transition. The full-screen ad is shown only on a resume that
	/// follows a recorded pause.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		// 中断時
		if(pauseStatus) { if(!IsPause) IsPause = true; }
		// 復帰時
		else
		{
			if(IsPause)
			{
				IsPause = false;
				if(AdManager.Instance != null) AdManager.Instance.FullScreenAdShow();
			}
		}
	}

	/// <summary>
	/// 初期用メソッド
	/// </summary>
	private void GameInit()
	{
		//バックのアクティブ化とステージ01の背景開始位置指定
		GetBgObj.ActiveStage(nameof(BgType.部屋), "01");

		// The room background is activated even when the event target objects are missing; only
		// the registration of named events is skipped.
		if(GetCommonMethod == null || GetObjReference == null) return;
		//ゲーム全体用アタッチメソッドの代入
		//生成アタッチメソッドの一括登録
		GetCommonMethod.SetEvent("ソファ", GetObjReference.GetSofa.Up);
		GetCommonMethod.SetEvent("左クッション", GetObjReference.GetSofa.LeftCushion);
		GetCommonMethod.SetEvent("右クッション", GetObjReference.GetSofa.RightCushion);
		GetCommonMethod.SetEvent("ミニテーブル", GetObjReference.GetMiniTable.Up);
		GetCommonMethod.SetEvent("観葉植物", GetObjReference.GetPlant.Up);
		GetCommonMethod.SetEvent("観葉植物の俯瞰", GetObjReference.GetPlant.Pot);
		GetCommonMethod.SetEvent("キッチン左", GetObjReference.GetKitchen.UpLeft);
		GetCommonMethod.SetEvent("キッチン中央", GetObjReference.GetKitchen.UpCenter);
		GetCommonMethod.SetEvent("キッチン右", GetObjReference.GetKitchen.UpRight);
		GetCommonMethod.SetEvent("キッチン上", GetObjReference.GetKitchen.UpTop);
		GetCommonMethod.SetEvent("キッチン_下左の扉", GetObjReference.GetKitchen.LeftDoor);
		GetCommonMethod.SetEvent("キッチン_上段引き出し", GetObjReference.GetKitchen.TopDrawer);
		GetCommonMethod.SetEvent("キッチン_中段引き出し", GetObjReference.GetKitchen.MiddleDrawer);
		GetCommonMethod.SetEvent("キッチン_下段引き出し", GetObjReference.GetKitchen.BottomDrawer);
		GetCommonMethod.SetEvent("キッチン_下右の扉", GetObjReference.GetKitchen.RightDoor);
		GetCommonMethod.SetEvent("キッチン_上左の扉", GetObjReference.GetKitchen.TopLeft);
		GetCommonMethod.SetEvent("キッチン_上右の扉", GetObjReference.GetKitchen.TopRight);
		// A lambda is needed because EscapeDoorOpen takes an optional parameter. It calls the
		// virtual method with isfirst = true, so a stage's override and its key check are the code
		// that runs.
		GetCommonMethod.SetEvent("脱出ドア", () => EscapeDoorOpen());
		GetCommonMethod.SetEvent("冷蔵庫", GetObjReference.GetFridge.Up);
		GetCommonMethod.SetEvent("冷凍庫の扉の開閉", GetObjReference.GetFridge.FreezerDoor);
		GetCommonMethod.SetEvent("冷蔵庫の扉の開閉", GetObjReference.GetFridge.FridgeDoor);
		GetCommonMethod.SetEvent("クローゼット", GetObjReference.GetCloset.Up);
		GetCommonMethod.SetEvent("クローゼットの扉", GetObjReference.GetCloset.UpTop);
		GetCommonMethod.SetEvent("クローゼットの扉の開閉", GetObjReference.GetCloset.ClosetDoor);
		GetCommonMethod.SetEvent("クローゼットの引き出し", GetObjReference.GetCloset.UpBottom);
		GetCommonMethod.SetEvent("クローゼットの上段引き出し", GetObjReference.GetCloset.TopDrawer);
		GetCommonMethod.SetEvent("クローゼットの下段引き出し", GetObjReference.GetCloset.BottomDrawer);
		GetCommonMethod.SetEvent("時計", GetObjReference.GetClock.Up);
		GetCommonMethod.SetEvent("テーブルの俯瞰", GetObjReference.GetTable.UpOver);
		GetCommonMethod.SetEvent("テーブルの仰視", GetObjReference.GetTable.UpUnder);
		GetCommonMethod.SetEvent("ゴミ箱", GetObjReference.GetTrashBox.Up);
		GetCommonMethod.SetEvent("ゴミ箱の俯瞰", GetObjReference.GetTrashBox.UpOver);
	}

	public virtual void StageLeftMove(string bgtag) { }
	public virtual void StageRightMove(string bgtag) { }
	protected virtual void BgMovedEvent(string bgtag) { }

	/// <summary>
	/// 上段オブジェクトのスクリーンを戻す
	/// </summary>
	public virtual void UpScreenClose()
	{
		GetUpScreen.Close();
	}

	/// <summary>
	/// OBJを選択したときに呼ばれるイベント内容を記入。GetUpScreen.Show()でいいと思われる
	/// </summary>
	/// <param name="objname"></param>
	public void OnUpScreen(string objname)
	{
		GetUpScreen.Show(objname);
	}

	/// <summary>
	/// The first object is deactivated and the second activated, which swaps which of two
	/// background variants is shown.
	/// </summary>
	protected void ActiveChange(BgObjEvent defaultobj, BgObjEvent newobj)
	{
		defaultobj.IsActive = false;
		newobj.IsActive = true;
	}

	//脱出パートを開くオブジェクト
	protected virtual void EscapeDoorOpen(bool isfirst = true)
	{
		// The tool bar, background collisions and sub camera are all locked before the coroutine
		// starts, so nothing can be touched while the door sequence plays.
		GetUIManager.ToolBar.IsToolBarActive(ToolBarType.All, false);
		GetBgObj.IsCollLock = true;
		GetCameraCon.GetSubCamera.IsActive = false;
		StartCoroutine(IEscapeDoorOpen(isfirst));
	}

	//脱出ドアルーチン。
	protected IEnumerator escapedoor_event;
	private IEnumerator IEscapeDoorOpen(bool isfirst)
	{
		if(escapedoor_event != null) yield return StartCoroutine(escapedoor_event);
		//脱出パート移動アニメイベント
		GetObjReference.GetEscapeDoor.Open(isfirst);
	}

	/// <summary>
	/// 上段オブジェクトのロック
	/// </summary>
	/// <param name="islock"></param>
	public void UpLockActive(bool islock)
	{
		// With true, the up screen's IsColl is set to true and the bottom tool bar and item
		// interaction are turned off; false turns both back on.
		GetUpScreen.IsColl = islock;
		GetUIManager.ToolBar.IsToolBarActive(ToolBarType.Bottom, !islock);
		GetItem.IsItemColl(!islock);
	}

	protected virtual void UpShowEvent(string upobjtag)
	{
		// Flags on the stage object references are reset each time an up-screen view is shown.
		if(GetObjReference != null) GetObjReference.InitFlag();
	}

	protected virtual bool UpCloseEvent(string upobjtag)
	{
		return false;
	}

	protected virtual void UpAllCloseEvent(string upobjtag) { }
}
