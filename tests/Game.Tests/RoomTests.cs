/*
 * Tests that load real stages through the scene manager and drive the shared room with
 * screen-space touches, taps and toolbar calls, then check which event lists ran, which
 * backgrounds and close-ups are active and which animator states play. Screen points come from
 * projecting world positions through the stage, sub or UI camera, so each tap lands on the object
 * it names. Some tests wrap a delegate, keeping the original in the chain, or set a private field
 * by reflection to watch or change behaviour.
 */
using System.Collections.Generic;
using System.Linq;
using EscapeSystem;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The room every stage shares: touches, arrows, furniture close-ups, items and locks, the joystick.</summary>
public class RoomTests
{
	/// <summary>
	/// xUnit builds a new instance per test, so the scene setup runs before each one.
	/// </summary>
	public RoomTests() { Scenes.Setup(); }

	/// <summary>
	/// Loads a scene and fails the test unless WaitStage reports the stage ready, then returns the
	/// manager Scenes exposes.
	/// </summary>
	static BaseGameManager Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Assert.True(Scenes.WaitStage(scene));
		return Scenes.Manager;
	}

	/// <summary>
	/// Cameras sit under the manager's CameraController child; a wrong name leaves Find with null
	/// and GetComponent then throws.
	/// </summary>
	static Camera Cam(string name) { return Scenes.Manager.transform.Find("CameraController/" + name).GetComponent<Camera>(); }

	/// <summary>
	/// Sets one touch phase and steps a single frame, so the touch handlers have run before the
	/// caller asserts.
	/// </summary>
	static void Touch(Vector2 at, TouchPhase phase) { UnityHost.Touch(at, phase); UnityHost.Step(); }

	[Fact]
	public void TouchesRunTheListsByPhaseOnBothSidesUnlessUIOrIsCollStopsThem()
	{
		var m = Load("Stage01");
		var sofa = m.GetBgObj.GetBgObjEvent("01", "ソファ");
		int down = 0, move = 0, moved = 0;
		sofa.downevent.Add(new EventDelegate(() => down++));
		sofa.moveevent.Add(new EventDelegate(() => move++));
		Vector3 home = sofa.transform.position;
		Vector2 at = Cam("StageCamera").WorldToScreenPoint(home);
		Vector2 arrow = Scenes.UI.GetUICamera.cachedCamera.WorldToScreenPoint(Scenes.UI.ToolBar.Bottombar.RightArrow.CachedTransform.position);
		// With the sofa moved under the right arrow's screen point, one tap hits both; down
		// staying 0 shows the UI took that tap and it never reached the sofa.
		sofa.transform.position = Cam("StageCamera").ScreenToWorldPoint(arrow);
		UnityHost.Tap(arrow);
		sofa.transform.position = home;
		// With IsColl set, a tap on the sofa runs nothing either.
		m.GetBgObj.IsColl = true;
		UnityHost.Tap(at);
		Assert.Equal(0, down);
		m.GetBgObj.IsColl = false;
		// Began runs downevent and Moved runs moveevent, but the close-up opens only on Ended.
		Touch(at, TouchPhase.Began);
		Touch(at, TouchPhase.Moved);
		Assert.Equal(new[] { 1, 1 }, new[] { down, move });
		Assert.False(m.GetUpScreen.IsActive);
		Touch(at, TouchPhase.Ended);
		Assert.True(m.GetUpScreen.GetUpObj("ソファ").IsActive);

		var cushion = m.GetUpScreen.GetUpObjEvent("ソファ", "左クッション");
		cushion.movedevent.Add(new EventDelegate(() => moved++));
		var anim = m.GetUpScreen.GetUpObj("ソファ").GetAnimator;
		// The same IsColl switch on the close-up screen blocks the cushion tap, so no animator
		// state starts.
		m.GetUpScreen.IsColl = true;
		Scenes.TapUp("ソファ", "左クッション");
		Assert.Null(anim.GetState(0));
		m.GetUpScreen.IsColl = false;
		Scenes.TapUp("ソファ", "左クッション");
		Assert.Equal("左クッション上げる", anim.GetState(0));
		// Of three Moved touches, one over the cushion and two far off at (5, 5), the movedevent
		// list runs once.
		Touch(Cam("SubCamera").WorldToScreenPoint(cushion.transform.position), TouchPhase.Moved);
		Touch(new Vector2(5f, 5f), TouchPhase.Moved);
		Touch(new Vector2(5f, 5f), TouchPhase.Moved);
		Assert.Equal(1, moved);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void ATapThatOpensACloseUpDoesNotTapIntoIt()
	{
		var m = Load("Stage01");
		m.GetBgObj.ActiveStage("03");
		Scenes.TapBg("03", "キッチン左");
		var closeup = m.GetUpScreen.GetUpObj("キッチン左");
		// The door part projects to the same screen point as the furniture tapped to open the
		// close-up; the animator still having no state shows that the opening tap did not pass
		// into the new close-up.
		Vector2 tapped = Cam("StageCamera").WorldToScreenPoint(m.GetBgObj.GetBgObjEvent("03", "キッチン左").transform.position);
		Vector2 door = Cam("SubCamera").WorldToScreenPoint(m.GetUpScreen.GetUpObjEvent("キッチン左", "下左の扉").transform.position);
		Assert.True(closeup.IsActive && tapped == door);
		Assert.Null(closeup.GetAnimator.GetState(0));
		Scenes.TapUp("キッチン左", "下左の扉");
		Assert.Equal("左下の扉を開ける", closeup.GetAnimator.GetState(0));
	}

	[Fact]
	public void FlameObjectIgnoresASecondDownOrUpWithinItsLockout()
	{
		var m = Load("Stage01");
		var frame = m.GetBgObj.GetBgObjEvent("01", "月の鍵");
		// Setting this event to the Flame type turns on the lockout under test.
		frame.type = ObjType.Flame;
		int down = 0, up = 0;
		frame.downevent.Add(new EventDelegate(() => down++));
		frame.upevent.Add(new EventDelegate(() => up++));
		Vector2 at = Cam("StageCamera").WorldToScreenPoint(frame.transform.position);
		// Two taps in a row give one down and no up: the second down and both ups fall inside the
		// lockout.
		UnityHost.Tap(at);
		UnityHost.Tap(at);
		Assert.Equal(new[] { 1, 0 }, new[] { down, up });
		// After ten frames an Ended counts as an up, but a Began right after it is ignored; ten
		// frames later a Began counts again.
		UnityHost.Step(10);
		Touch(at, TouchPhase.Ended);
		Touch(at, TouchPhase.Began);
		Assert.Equal(new[] { 1, 1 }, new[] { down, up });
		UnityHost.Step(10);
		Touch(at, TouchPhase.Began);
		Assert.Equal(2, down);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void LoopArrowsWrapAndBgMovedEventGetsTheNewView()
	{
		var m = Load("Stage01");
		var bar = Scenes.UI.ToolBar;
		var tags = new List<string>();
		// The wrapper records each tag and still calls the toolbar's original delegate, so the
		// background change runs as it would without it.
		var bgmoved = UnityHost.GetField<UIToolBar.BgMoveDelegate>(bar, "bgmove_delegate");
		bar.SetBgMoveDelegate(tag => { tags.Add(tag); bgmoved(tag); });
		var camera = Scenes.UI.GetUICamera.cachedCamera;
		Assert.Equal(10f, bar.Bottombar.transform.localPosition.y);
		// Every 2D collider on the bar, inactive ones included, must project strictly inside the
		// screen.
		Assert.All(bar.GetComponentsInChildren<BoxCollider2D>(true).Select(c => camera.WorldToScreenPoint(c.transform.position)),
			p => Assert.True(p.x > 0f && p.x < Screen.width && p.y > 0f && p.y < Screen.height));
		// Left from view 01 wraps to 08 and right from 08 back to 01; each recorded tag is the
		// location, "の" and the view.
		Scenes.Arrow(false);
		Assert.True(m.GetBgObj.GetBg("部屋", "08").activeSelf);
		Assert.False(m.GetBgObj.GetBg("部屋", "01").activeSelf);
		Scenes.Arrow(true);
		Assert.True(m.GetBgObj.GetBg("部屋", "01").activeSelf);
		Assert.Equal(new[] { "部屋の08", "部屋の01" }, tags);
		Assert.True(bar.Bottombar.LeftArrow.CachedTransform.gameObject.activeSelf && bar.Bottombar.RightArrow.CachedTransform.gameObject.activeSelf);

		m.GetBgObj.ActiveStage("03");
		Assert.Equal(new[] { "03" }, m.GetBgObj.GroupList.Where(g => g.IsActive).Select(g => g.Tag));
		Assert.Equal("部屋の03", m.GetBgObj.GetBgName);
		// FirstEventGroupActive(1) leaves GroupList[1] the only active group.
		m.GetBgObj.FirstEventGroupActive(1);
		Assert.Equal(new[] { m.GetBgObj.GroupList[1] }, m.GetBgObj.GroupList.Where(g => g.IsActive));
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void NormalArrowsStopAtTheEndsAndHideOnlyTheArrowPastIt()
	{
		// Re-registers the UI scene builder before loading: it calls the private BuildUI by
		// reflection and then sets the toolbar's arrow type to Normal, so this stage loads with
		// non-looping arrows.
		UnityHost.RegisterScene("UI", () =>
		{
			typeof(Scenes).GetMethod("BuildUI", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
			UnityHost.SetField(Object.FindObjectOfType<UIToolBar>(), "arrowactiontype", ArrowActionType.Normal);
		});
		var m = Load("Stage01");
		var bar = Scenes.UI.ToolBar.Bottombar;
		System.Func<string> shown = () => (bar.LeftArrow.CachedTransform.gameObject.activeSelf ? "L" : "") + (bar.RightArrow.CachedTransform.gameObject.activeSelf ? "R" : "");
		Assert.Equal("R", shown());
		// From 01 seven presses reach 08; the eighth is past the end, so the view stays on 08 with
		// only the left arrow shown.
		for (int i = 0; i < 8; i++) Scenes.Arrow(true);
		Assert.True(m.GetBgObj.GetBg("部屋", "08").activeSelf);
		Assert.Equal("L", shown());
		// Opening and closing a close-up leaves the arrows as they were.
		Scenes.TapBg("08", "ゴミ箱の俯瞰");
		Scenes.UI.ToolBar.OnUpClose();
		Assert.Equal("L", shown());
		Scenes.Arrow(false);
		Assert.Equal("LR", shown());
		// After one left press to 07, six more reach 01 and the seventh is again past the end.
		for (int i = 0; i < 7; i++) Scenes.Arrow(false);
		Assert.True(m.GetBgObj.GetBg("部屋", "01").activeSelf);
		Assert.Equal("R", shown());
		Assert.Empty(UnityHost.Exceptions);
	}

	/// <summary>"VIEW BGTAG[>UPTAG] CLOSEUP UPTAG LAYER OPEN CLOSE": how to open the close-up, the part, its states (none when reopened).</summary>
	static readonly string[] Toggles =
	{
		"01 ソファ ソファ 左クッション 0 左クッション上げる 逆再生",
		"01 ソファ ソファ 右クッション 1 右クッション上げる 逆再生",
		"03 キッチン左 キッチン左 下左の扉 0 左下の扉を開ける 左下の扉を閉じる",
		"03 キッチン中央 キッチン中央 上段引き出し 1 上段引き出し開ける 上段引き出し閉じる",
		"03 キッチン中央 キッチン中央 中段引き出し 2 中段引き出し開ける 中段引き出し閉じる",
		"03 キッチン中央 キッチン中央 下段引き出し 3 下段引き出し開ける 下段引き出し閉じる",
		"03 キッチン右 キッチン右 下右の扉 4 右下の扉開ける 右下の扉閉じる",
		"03 キッチン上 キッチン上 上左の扉 5 上左の扉を開ける 上左の扉を閉じる",
		"03 キッチン上 キッチン上 上右の扉 6 上右の扉を開ける 上右の扉を閉じる",
		"04 冷蔵庫 冷蔵庫 冷凍庫の扉 0 上の扉を開ける 逆再生",
		"04 冷蔵庫 冷蔵庫 冷蔵庫の扉 1 下の扉を開ける 逆再生",
		"06 クローゼット>扉 クローゼットの扉 扉の開閉 0 上扉を開ける 逆再生",
		"06 クローゼット>引き出し クローゼットの引き出し 上段引き出し 1 下引き出し上を引く 逆再生",
		"06 クローゼット>引き出し クローゼットの引き出し 下段引き出し 2 下引き出し下を引く 逆再生",
	};

	[Fact]
	public void FurnitureShowsItsCloseUpsWhosePartsToggleAndStartClosedOnReopening()
	{
		var m = Load("Stage01");
		var up = m.GetUpScreen;
		// Every event in each 部屋 group, except the two excluded tags, must open a close-up of the
		// same tag.
		foreach (var group in m.GetBgObj.GroupList.Where(g => g.Location == "部屋"))
			foreach (var tag in group.EventList.Select(e => e.GetEventTag).Where(t => t != "脱出ドア" && t != "月の鍵"))
			{
				m.GetBgObj.ActiveStage(group.Tag);
				Scenes.TapBg(group.Tag, tag);
				Assert.True(up.GetUpObj(tag).IsActive, tag);
				up.AllClose();
			}

		foreach (var p in Toggles.Select(line => line.Split(' ')))
		{
			// A BGTAG with ">" opens a nested close-up by tapping the furniture and then its part;
			// for example "クローゼット>扉" taps クローゼット on view 06, then 扉 inside it.
			string[] path = p[1].Split('>');
			int layer = int.Parse(p[4]);
			var anim = up.GetUpObj(p[2]).GetAnimator;
			System.Action open = () =>
			{
				m.GetBgObj.ActiveStage(p[0]);
				Scenes.TapBg(p[0], path[0]);
				if (path.Length > 1) Scenes.TapUp(path[0], path[1]);
			};
			// First tap gives the open state, second the close state; a third tap is left
			// unchecked before everything is closed.
			open();
			Scenes.TapUp(p[2], p[3]);
			Assert.Equal(p[5], anim.GetState(layer));
			Scenes.TapUp(p[2], p[3]);
			Assert.Equal(p[6], anim.GetState(layer));
			Scenes.TapUp(p[2], p[3]);
			up.AllClose();
			// On reopening the layer has no state, so the part starts closed; one tap gives the
			// open state again.
			open();
			Assert.Null(anim.GetState(layer));
			Scenes.TapUp(p[2], p[3]);
			Assert.Equal(p[5], anim.GetState(layer));
			up.AllClose();
		}

		// OnUpClose steps back one level: the nested 扉 close-up closes and クローゼット stays; a second
		// call closes the screen and returns from the sub camera to the stage camera.
		Scenes.TapBg("06", "クローゼット");
		Scenes.TapUp("クローゼット", "扉");
		Scenes.UI.ToolBar.OnUpClose();
		Assert.True(up.GetUpObj("クローゼット").IsActive && !up.GetUpObj("クローゼットの扉").IsActive);
		Scenes.UI.ToolBar.OnUpClose();
		Assert.False(up.IsActive || up.GetUpObj("クローゼット").IsActive);
		Assert.True(m.GetCameraCon.GetStageCamera.IsActive && !m.GetCameraCon.GetSubCamera.IsActive);
		Scenes.TapBg("06", "クローゼット");
		Scenes.TapUp("クローゼット", "扉");
		// AllClose closes every level in one call.
		up.AllClose();
		Assert.False(up.IsActive || up.GetUpObj("クローゼット").IsActive || up.GetUpObj("クローゼットの扉").IsActive);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void StageCloseEventsStepBackOrReopenInsteadOfClosing()
	{
		var m = Load("Stage22");
		// Gives the manager safe-camera data at (0, 1, -5) by reflection before the safe is
		// opened.
		var safecamera = new Up3DObj.CameraData();
		UnityHost.SetField(safecamera, "position", new Vector3(0f, 1f, -5f));
		UnityHost.SetField(m, "safe_camera", safecamera);
		var up = m.GetUpScreen;
		var front = up.GetUpObjEvent("ミニテーブル", "金庫正面");
		var subcamera = Cam("SubCamera").transform;
		Scenes.TapBg("01", "ミニテーブル");
		Scenes.TapUp("ミニテーブル", "金庫正面");
		var safeview = subcamera.position;
		// With the key close-up shown over the safe front, OnUpClose closes both the key and the
		// front part and leaves the sub camera where the safe view put it.
		up.Show("月の鍵");
		Scenes.UI.ToolBar.OnUpClose();
		Assert.True(up.GetUpObj("ミニテーブル").IsActive && !up.GetUpObj("月の鍵").IsActive && !front.IsActive);
		Assert.Equal(safeview, subcamera.position);
		// A second OnUpClose reopens the front part instead of closing, and the sub camera moves
		// off the safe view.
		Scenes.UI.ToolBar.OnUpClose();
		Assert.True(up.GetUpObj("ミニテーブル").IsActive && front.IsActive);
		Assert.NotEqual(safeview, subcamera.position);
		Scenes.TapUp("ミニテーブル", "金庫正面");
		// AllClose steps back here as well rather than closing; only the next OnUpClose closes the
		// screen.
		up.AllClose();
		Assert.True(up.GetUpObj("ミニテーブル").IsActive && front.IsActive);
		Scenes.UI.ToolBar.OnUpClose();
		Assert.False(up.IsActive);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void ItemsGoInAndOutOfTheBarWithTheirFlagsAndUpLockBlocksTaps()
	{
		var m = Load("Stage01");
		var items = m.GetItem;
		var up = m.GetUpScreen;
		Scenes.TapBg("01", "ミニテーブル");
		// Picking up the key adds a Grid slot named after the item with its sprite, sets the
		// session flag, shows its close-up and selects it.
		Scenes.TapUp("ミニテーブル", "St01月の鍵");
		var slot = items.transform.Find("Grid/月の鍵");
		Assert.Equal("St01_item_key", slot.GetComponentInChildren<UI2DSprite>(true).sprite2D.name);
		Assert.True(Session.GetBoolean("月の鍵") && up.GetUpObj("月の鍵").IsActive);
		Assert.Equal("月の鍵", items.SelectItem);
		up.SelectShow("時計");
		Scenes.UI.ToolBar.OnUpClose();
		Assert.True(up.GetUpObj("ミニテーブル").IsActive && !up.GetUpObj("月の鍵").IsActive && !up.GetUpObj("時計").IsActive);
		// Using the item on a frame clears the selection but keeps the flag.
		items.ItemUsedToFrame("月の鍵");
		Assert.Equal("", items.SelectItem);
		Assert.True(Session.GetBoolean("月の鍵"));

		items.ItemGet("St01_item_key", "予備の鍵");
		// Using it by name removes its slot and clears its flag, leaving only 予備の鍵; the list
		// overload then removes that one by its ItemInfo.
		items.ItemUsed("月の鍵");
		Assert.False(Session.GetBoolean("月の鍵"));
		Assert.Null(items.transform.Find("Grid/月の鍵"));
		Assert.Equal(new[] { "予備の鍵" }, items.GetItemNames);
		items.ItemUsed(new List<ItemInfo> { new ItemInfo("St01_item_key", "予備の鍵") });
		Assert.Empty(items.GetItemNames);
		Assert.False(Session.GetBoolean("予備の鍵"));

		items.ItemGet("St01_item_key", "月の鍵");
		up.AllClose();
		Scenes.TapBg("01", "ソファ");
		var anim = up.GetUpObj("ソファ").GetAnimator;
		// UpLockActive(true) blocks close-up taps, hides the bottom bar and disables the item
		// bar's collider; false restores all three.
		m.UpLockActive(true);
		Scenes.TapUp("ソファ", "左クッション");
		Assert.Null(anim.GetState(0));
		Assert.False(Scenes.UI.ToolBar.Bottombar.IsActive || items.GetComponentInChildren<BoxCollider2D>().enabled);
		m.UpLockActive(false);
		Scenes.TapUp("ソファ", "左クッション");
		Assert.Equal("左クッション上げる", anim.GetState(0));
		Assert.True(Scenes.UI.ToolBar.Bottombar.IsActive && items.GetComponentInChildren<BoxCollider2D>().enabled);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void JoystickAxisFollowsThePointerWithinItsRadiusEachFrameAndRecentresOnRelease()
	{
		var m = Load("Stage01");
		var item = m.GetUpScreen.GetUpObj("月の鍵");
		Scenes.TapBg("01", "ミニテーブル");
		Scenes.TapUp("ミニテーブル", "St01月の鍵");
		var stick = Scenes.UI.ToolBar.Bottombar.JoyStick;
		Assert.True(stick.IsActive);
		int fired = 0;
		var rotate = stick.JoyStickEvent;
		// The wrapper counts calls and forwards each one, so the picked-up key still rotates.
		stick.JoyStickEvent = axis => { fired++; rotate(axis); };
		var camera = Scenes.UI.GetUICamera.cachedCamera;
		Vector3 centre = camera.WorldToScreenPoint(stick.transform.position);
		float radius = 35f;
		// The pointer sits at (3r, 4r) from the centre, 5r away and beyond the 35-unit radius this
		// test assumes, so the axis is the unit direction (0.6, 0.8).
		UnityHost.SetMouse(centre + new Vector3(3f * radius, 4f * radius, 0f), true);
		stick.JoyStickDown();
		// The event fires once per frame while held, so three frames give three calls, and the
		// key's rotation w drops below 1.
		UnityHost.Step(3);
		Assert.Equal(3, fired);
		Assert.Equal(0.6f, stick.Axis.x, 3);
		Assert.Equal(0.8f, stick.Axis.y, 3);
		Assert.True(item.transform.rotation.w < 0.9999f);
		// Inside the radius the axis scales with distance: half the radius to the left gives
		// (-0.5, 0).
		UnityHost.SetMouse(centre + new Vector3(-radius / 2f, 0f, 0f), true);
		UnityHost.Step();
		Assert.Equal(-0.5f, stick.Axis.x, 3);
		Assert.Equal(0f, stick.Axis.y, 3);
		// After release, two frames add no call and the knob is back at local zero.
		stick.JoyStickUp();
		UnityHost.SetMouse(Vector3.zero, false);
		UnityHost.Step(2);
		Assert.Equal(4, fired);
		Assert.Equal(Vector3.zero, stick.JoyStickInfo.localPosition);
		Assert.Empty(UnityHost.Exceptions);
	}
}
