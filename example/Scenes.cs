// The host's part, standing in for the scene files Unity would load: builds, in code, only the objects and
// serialized references that the game looks up, by the names it uses, with blank art. Not the game's scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AssetBundles;
using EscapeSystem;
using GameExtention;
using UI;
using UI.StageSelect;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
	public const int Stage2DLayer = 8, Stage3DLayer = 9, UILayer = 5;

	/// <summary>Stage tables beyond the shared room: stage number → lines (see StageTables).</summary>
	public static readonly Dictionary<int, string[]> Stages = new Dictionary<int, string[]>();

	/// <summary>The checkout this host was built from (for the servers' replacements under stubs/server).</summary>
	public static string RepoRoot
	{
		get
		{
			return Path.GetFullPath(typeof(Scenes).Assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyMetadataAttribute), false)
				.Cast<System.Reflection.AssemblyMetadataAttribute>().First(a => a.Key == "RepoRoot").Value);
		}
	}

	/// <summary>A clean engine with the game's scenes registered, the layer table, and the servers' replacements.</summary>
	public static void Setup()
	{
		UnityHost.Reset();
		UnityHost.SetLayer(Stage2DLayer, "Stage2DObj");
		UnityHost.SetLayer(Stage3DLayer, "Stage3DObj");
		string server = Path.Combine(RepoRoot, "stubs", "server");
		ServerExamination.Override = new Uri(server + Path.DirectorySeparatorChar).AbsoluteUri;
		AssetBundleManager.HostDir = Path.Combine(server, "assets");
		foreach (var table in StageTables.All) Stages[table.Key] = table.Value;

		var order = new List<string> { "Home", "Select" };
		UnityHost.RegisterScene("Home", BuildHome);
		UnityHost.RegisterScene("Select", BuildSelect);
		UnityHost.RegisterScene("UI", BuildUI);
		UnityHost.RegisterScene("Result", BuildResult);
		for (int i = 1; i <= 25; i++)
		{
			int stage = i;
			string name = "Stage" + i.ToString("d2");
			UnityHost.RegisterScene(name, () => BuildStage(stage));
			order.Add(name);
		}
		order.Add("Result");
		order.Add("UI");
		UnityHost.SetBuildOrder(order.ToArray());
		// A new process: the game's static state starts over as it would at launch.
		typeof(AssetBundleData).GetProperty("IsLoaded").SetValue(null, false);
		typeof(CameraFade).GetProperty("IsActive").SetValue(null, false);
		CameraFade.IsFadeLock = false;
		CameraFade.IsLoadingTextShow = false;
		Session.AllDelete();
		AdManager.IsExclusion = false;
	}

	#region helpers
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	static void Set(object target, string field, object value) { UnityHost.SetField(target, field, value); }

	/// <summary>An instance of a [Serializable] nested type (private ones too) with the given fields set.</summary>
	static object Make(Type type, params object[] fieldvalues)
	{
		object obj = Activator.CreateInstance(type, true);
		for (int i = 0; i < fieldvalues.Length; i += 2) Set(obj, (string)fieldvalues[i], fieldvalues[i + 1]);
		return obj;
	}

	static ButtonObj Button(GameObject parent, string name)
	{
		var button = Add<ButtonObj>(parent, name);
		button.gameObject.AddComponent<UISprite>();
		return button;
	}

	/// <summary>A 100 px toolbar control in the top or bottom row of the screen, x pixels from its left side, tappable on the UI layer.</summary>
	static T Edge<T>(T control, float x, bool top) where T : Component
	{
		control.gameObject.layer = UILayer;
		control.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100f, 100f);
		control.transform.localPosition = new Vector3(x + 50f - Screen.width / 2f, (Screen.height / 2f - 50f) * (top ? 1f : -1f), 0f);
		return control;
	}

	/// <summary>Clips every animator shares: the door, keypads; stage tables add theirs (an end event each; "clip STATE SECONDS N": N end events).</summary>
	static RuntimeAnimatorController Controller(IEnumerable<string> stageclips)
	{
		var clips = new List<AnimationClip>
		{
			Clip("ドア開く", 1f, true), Clip("途中からドア開く", 0.5f, true), Clip("半開き", 0.5f, false),
		};
		clips.AddRange(stageclips.Select(line => line.Split(' ')).Select(p => Clip(p[1], float.Parse(p[2]), true, p.Length > 3 ? int.Parse(p[3]) : 1)));
		return new RuntimeAnimatorController(clips.ToArray());
	}

	static AnimationClip Clip(string name, float length, bool endevent, int events = 1)
	{
		var clip = new AnimationClip { name = name, length = length };
		for (int i = 0; endevent && i < events; i++) clip.AddEvent(new UnityEngine.AnimationEvent { time = length, functionName = "OnAnimationEvent" });
		return clip;
	}

	/// <summary>Every scene holds the persistent fade and asset loader; the copies that are not the instance remove themselves.</summary>
	static void Persistent()
	{
		var fade = Obj("CameraFade", null, false);
		var body = Obj("Body", fade, false);
		var tex = Add<UnityEngine.UI.Image>(body, "WhiteTex");
		Set(fade.AddComponent<CameraFade>(), "body", body);
		Set(fade.GetComponent<CameraFade>(), "whitetex", tex);
		Set(fade.GetComponent<CameraFade>(), "loading_text", Add<UnityEngine.UI.Text>(body, "LoadingText", false));
		fade.SetActive(true);

		var data = Obj("AssetBundleData", null, false);
		var bar = Add<DLProgressBar>(data, "DLProgressBar");
		var barbody = Obj("Body", bar.gameObject, false);
		Set(bar, "body", barbody);
		Set(bar, "progresslabel", Add<UILabel>(barbody, "Label"));
		Set(bar, "progressbar", Add<UISprite>(barbody, "Bar"));
		var loader = data.AddComponent<AssetBundleData>();
		Set(loader, "dlprogressbar", bar);
		loader.abtags = new List<string> { "sprite/title", "sprite/item" };
		loader.filenames = new List<string> { "title_logo", "St01_item_key" };
		data.SetActive(true);
	}

	static SpriteAssetChange SpriteLoader(GameObject parent, string assetlevel, string filename)
	{
		var loader = Add<SpriteAssetChange>(parent, "SpriteLoader");
		Set(loader, "render", loader.gameObject.AddComponent<SpriteRenderer>());
		Set(loader, "assetlevel", assetlevel);
		Set(loader, "filename", filename);
		Set(loader, "popup_index", 1);
		return loader;
	}
	#endregion

	#region Home, Select, Result
	static void BuildHome()
	{
		Persistent();
		var home = Obj("Home").AddComponent<Home>();
		Set(home, "actpackage", Add<ActPackage>(home.gameObject, "ActPackage"));
		Set(home, "escape", Add<AdEscapeBaner>(home.gameObject, "EscapeBanner"));
		Set(home, "title", Obj("Title", home.gameObject, false));
		Set(home, "spriteloader", SpriteLoader(home.gameObject, "title", "title_logo"));
	}

	static void BuildSelect()
	{
		Persistent();
		var select = Obj("StageSelect").AddComponent<UIStageSelect>();
		var grid = Add<UIGrid>(select.gameObject, "Grid");
		grid.transform.position = new Vector3(1000f, 0f, 0f);
		var level = Add<UISceneLevel>(grid.gameObject, "Stage01");
		level.gameObject.AddComponent<BoxCollider2D>();
		level.gameObject.layer = UILayer;
		Set(level, "number_label", Add<UILabel>(level.gameObject, "Number"));
		Set(level, "grayfilter", Obj("GrayFilter", level.gameObject));
		Set(level, "option", Obj("ClearMark", level.gameObject, false));
		Set(select, "parent", grid.gameObject);
		Set(select, "stage01", level);
		Set(select, "spriteloader", SpriteLoader(select.gameObject, "title", "title_logo"));
	}

	static void BuildResult()
	{
		Persistent();
		var result = Obj("Result").AddComponent<Result>();
		Set(result, "review_buttons", Obj("ReviewButtons", result.gameObject));
	}
	#endregion

	#region UI
	static void BuildUI()
	{
		// As NGUI's UI Root keeps it: one local unit is one screen pixel under a camera that shows 2 units.
		var root = Obj("UI Root");
		root.layer = UILayer;
		root.transform.position = new Vector3(1000f, 0f, 0f);
		root.transform.localScale = Vector3.one * (2f / Screen.height);
		var camera = Obj("Camera", root);
		camera.transform.position = new Vector3(1000f, 0f, -10f);
		var uicamera = camera.AddComponent<Camera>();
		uicamera.orthographic = true;
		uicamera.orthographicSize = 1f;
		camera.AddComponent<UICamera>();

		var toolbar = Add<UIToolBar>(root, "ToolBar");
		var top = Add<UITopbar>(toolbar.gameObject, "Topbar");
		Set(top, "stagenumber_label", Add<UILabel>(top.gameObject, "StageNumber"));
		Set(top, "home_button", Edge(Button(top.gameObject, "Home"), 0f, true));
		Set(top, "select_button", Edge(Button(top.gameObject, "Select"), 120f, true));
		Set(top, "stagelabel_anchor", Add<UIAnchor>(top.gameObject, "StageLabelAnchor"));
		Set(top, "bgname_label", Add<UILabel>(top.gameObject, "BgName"));
		Set(top, "itembox_obj", Obj("ItemBox", top.gameObject));
		var bottom = Add<UIBottombar>(toolbar.gameObject, "Bottombar");
		bottom.gameObject.AddComponent<UIAnchor>();
		Set(bottom, "left", Make(typeof(UIBottombar.ArrowObj), "_arrow", Edge(Add<UISprite>(bottom.gameObject, "Left"), 0f, false)));
		Set(bottom, "right", Make(typeof(UIBottombar.ArrowObj), "_arrow", Edge(Add<UISprite>(bottom.gameObject, "Right"), Screen.width - 100f, false)));
		Set(bottom, "upclose", Edge(Button(bottom.gameObject, "UpClose"), 120f, false));
		Set(bottom, "bgupclose", Edge(Button(bottom.gameObject, "BgUpClose"), 240f, false));
		var joystick = Edge(Add<UIJoyStick>(bottom.gameObject, "JoyStick"), 360f, false);
		Set(joystick, "joystick", Add<UISprite>(joystick.gameObject, "Stick"));
		Set(joystick, "bgsprite", Add<UISprite>(joystick.gameObject, "Bg"));
		Set(bottom, "joystick", joystick);
		Set(toolbar, "topbar", top);
		Set(toolbar, "bottombar", bottom);

		var menu = Add<UIMenu>(root, "Menu");
		Type menutype = typeof(UIMenu);
		Set(menu, "body", Obj("Body", menu.gameObject, false));
		Set(menu, "button", Make(menutype.GetNestedType("Button", System.Reflection.BindingFlags.NonPublic),
			"home", Button(menu.gameObject, "HomeButton"), "stageselect", Button(menu.gameObject, "SelectButton"),
			"back", Button(menu.gameObject, "BackButton"), "hint", Button(menu.gameObject, "HintButton"),
			"answer", Button(menu.gameObject, "AnswerButton")));
		Set(menu, "hintlabel", Add<UILabel>(menu.gameObject, "HintLabel"));
		Set(menu, "infolabel", Add<UILabel>(menu.gameObject, "InfoLabel"));
		Set(menu, "stagenumber_label", Add<UILabel>(menu.gameObject, "StageNumber"));
		var hintbody = Obj("HintView", menu.gameObject, false);
		var scroll = Add<UIScrollView>(hintbody, "ScrollView");
		scroll.gameObject.AddComponent<UIPanel>();
		Set(menu, "hintview", Make(menutype.GetNestedType("HintView", System.Reflection.BindingFlags.NonPublic),
			"editor_button", Obj("EditorButton", hintbody), "body", hintbody, "scrollview", scroll,
			"scrollbar", Add<UIScrollBar>(hintbody, "ScrollBar"), "center", scroll.gameObject.AddComponent<UICenterOnChild>(),
			"hintlabel", Add<UILabel>(scroll.gameObject, "Text", false), "infolabel", Add<UILabel>(hintbody, "Info"),
			"hinttext", "ヒントを読み込めませんでした", "answertext", "答えを読み込めませんでした"));

		var clear = Add<UIStageClear>(root, "StageClear");
		Set(clear, "panel", Obj("Panel", clear.gameObject, false));
		Set(clear, "clearobj", Obj("Clear", clear.gameObject, false));
		root.AddComponent<UIManager>();
	}
	#endregion

	#region Stage
	/// <summary>
	/// The room every stage shares. "bg VIEW TAG [HANDLER]": a touchable object in room view VIEW;
	/// "up CLOSEUP [TAG [HANDLER [PRESS]]]": a close-up and a touchable object in it (TAG "PARENT/TAG": under its object
	/// PARENT), HANDLER run on its release and PRESS on its press ("-": none); "item CLOSEUP": an item's close-up.
	/// HANDLER is Component.Method on the stage (Stage.Method for the stage's manager) or #TAG for CommonMethod's table.
	/// </summary>
	static readonly string[] Room =
	{
		"bg 01 ソファ Bg01Method.OnSofaTouch", "bg 01 ミニテーブル Bg01Method.OnMinitableTouch",
		"bg 02 観葉植物 Bg02Method.OnPlantTouch", "bg 02 ゴミ箱 #ゴミ箱",
		"bg 03 キッチン左 Bg03Method.OnKitcheLeftTouch", "bg 03 キッチン中央 Bg03Method.OnKitcheCenterTouch",
		"bg 03 キッチン右 Bg03Method.OnKitcheRightTouch", "bg 03 キッチン上 Bg03Method.OnKitcheTopTouch",
		"bg 04 冷蔵庫 Bg04Method.OnRefrigeratorTouch", "bg 05 脱出ドア Bg05Method.OnEscapDoor",
		"bg 06 クローゼット Bg06Method.OnClosetTouch",
		"bg 07 時計 #時計", "bg 07 テーブルの俯瞰 #テーブルの俯瞰", "bg 07 テーブルの仰視 #テーブルの仰視",
		"bg 08 ゴミ箱の俯瞰 #ゴミ箱の俯瞰",
		"up ソファ 左クッション Bg01Method.OnLeftCushion", "up ソファ 右クッション Bg01Method.OnRightCushion",
		"up ミニテーブル", "up 観葉植物 土 Bg02Method.OnPlantSoilTouch", "up 観葉植物の俯瞰",
		"up キッチン左 下左の扉 Bg03Method.OnKitchenBottomLeftDoor",
		"up キッチン中央 上段引き出し Bg03Method.OnKitchenTopDrawer",
		"up キッチン中央 中段引き出し Bg03Method.OnKitchenMiddleDrawer",
		"up キッチン中央 下段引き出し Bg03Method.OnKitchenBottomDrawer",
		"up キッチン右 下右の扉 Bg03Method.OnKitchenBottomRightDoor",
		"up キッチン上 上左の扉 Bg03Method.OnKitchenTopLeftDoor", "up キッチン上 上右の扉 Bg03Method.OnKitchenTopRightDoor",
		"up 冷蔵庫 冷凍庫の扉 Bg04Method.OnFreezerDoorSwitch", "up 冷蔵庫 冷蔵庫の扉 Bg04Method.OnFridgeDoorSwitch",
		"up クローゼット 扉 Bg06Method.OnClosetDoorTouch", "up クローゼット 引き出し Bg06Method.OnClosetDrawerTouch",
		"up クローゼットの扉 扉の開閉 Bg06Method.OnClosetDoor",
		"up クローゼットの引き出し 上段引き出し Bg06Method.OnClosetTopDrawerf",
		"up クローゼットの引き出し 下段引き出し Bg06Method.OnClosetBottomDrawer",
		"up 時計", "up テーブルの俯瞰", "up テーブルの仰視", "up ゴミ箱 俯瞰 #ゴミ箱の俯瞰", "up ゴミ箱の俯瞰",
	};

	/// <summary>Room views 部屋/01..08 and the clear view ステージクリア/09.</summary>
	static readonly string[] Views = { "01", "02", "03", "04", "05", "06", "07", "08" };

	static void BuildStage(int stage)
	{
		Persistent();
		string[] table;
		if (!Stages.TryGetValue(stage, out table)) table = new string[0];
		var lines = Room.Concat(table).ToList();
		var controller = Controller(lines.Where(line => line.StartsWith("clip ")));

		var root = Obj("Stage" + stage.ToString("d2"), null, false);
		Type stagetype = Type.GetType("GameStage" + stage.ToString("d2") + ", Assembly-CSharp");
		var manager = (BaseGameManager)root.AddComponent(stagetype);
		root.AddComponent<ObjReferenceGroup>();

		var methods = Obj("CommonMethod", root);
		methods.AddComponent<CommonMethod>();
		methods.AddComponent<Bg01Method>(); methods.AddComponent<Bg02Method>(); methods.AddComponent<Bg03Method>();
		methods.AddComponent<Bg04Method>(); methods.AddComponent<Bg05Method>(); methods.AddComponent<Bg06Method>();

		var cameras = Add<CameraController>(root, "CameraController");
		var stagecamera = Add<Camera>(cameras.gameObject, "StageCamera");
		stagecamera.orthographic = true;
		stagecamera.tag = "MainCamera";
		stagecamera.transform.position = new Vector3(0f, 0f, -10f);
		Set(cameras, "stagecamera", stagecamera);
		Set(cameras, "subcamera", Add<Camera>(cameras.gameObject, "SubCamera"));

		var bgmanager = Obj("BgObjManager", root);
		var views = new Dictionary<string, GameObject>();
		foreach (var view in Views.Concat(new[] { "09" }))
		{
			var group = Add<BgObjGroup>(bgmanager, view, view == "01");
			group.gameObject.AddComponent<StageBackground>();
			Set(group, "_location", view == "09" ? "ステージクリア" : "部屋");
			Set(group, "_tag", view);
			views[view] = group.gameObject;
		}
		bgmanager.AddComponent<BgObjManager>();

		var upscreen = Obj("UpScreenManager", root);
		upscreen.transform.position = new Vector3(0f, 0f, 100f);
		upscreen.AddComponent<UpScreenManager>();
		var closeups = new Dictionary<string, GameObject>();

		var input = Add<InputEventTrigger>(root, "InputEventTrigger");
		Set(input, "tap2dlayers", (LayerMask)(1 << Stage2DLayer));
		Set(input, "tap3dlayers", (LayerMask)(1 << Stage3DLayer));

		var items = Add<ItemManager>(root, "ItemManager");
		items.transform.position = new Vector3(1000f, -400f, 0f);
		Add<UIGrid>(items.gameObject, "Grid");
		var slot = Obj("Slot");
		slot.AddComponent<UI2DSprite>();
		slot.AddComponent<BoxCollider2D>();
		slot.layer = UILayer;
		slot.transform.position = new Vector3(5000f, 5000f, 0f);
		Set(items, "slotprefab", slot);

		// The object TAG of a view or close-up PLACE.
		Func<string, string, GameObject> find = (place, tag) => views.ContainsKey(place) ? views[place].transform.Find(tag).gameObject
			: closeups[place].GetComponentsInChildren<Up3DObjEvent>(true).First(e => e.eventtag == tag).gameObject;
		foreach (var line in lines.Where(l => l.StartsWith("bg ") || l.StartsWith("up ") || l.StartsWith("item ")))
		{
			string[] p = line.Split(' ');
			GameObject place;
			if (p[0] == "bg")
			{
				place = views[p[1]];
				var obj = Obj(p[2], place);
				Set(obj.AddComponent<BgObjEvent>(), "eventtag", p[2]);
				obj.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
				obj.transform.localPosition = GridPosition(place.transform.childCount - 1);
				if (p.Length > 3) obj.GetComponent<BgObjEvent>().upevent.Add(Handler(root, p[3]));
				continue;
			}
			if (!closeups.TryGetValue(p[1], out place))
			{
				place = Obj(p[1], upscreen);
				place.AddComponent<Up3DObj>();
				place.AddComponent<Animator>().runtimeAnimatorController = controller;
				closeups[p[1]] = place;
			}
			if (p[0] == "item") place.GetComponent<Up3DObj>().upobjtype = Up3DObj.UpObjType.Item;
			if (p.Length < 3) continue;
			// "PARENT/TAG": the object sits under the close-up's object PARENT (still on the close-up's grid).
			string[] path = p[2].Split('/');
			var others = place.GetComponentsInChildren<Up3DObjEvent>(true);
			var up = Obj(path[path.Length - 1], path.Length > 1 ? find(p[1], path[0]) : place);
			up.layer = Stage3DLayer;
			up.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.8f);
			up.AddComponent<Animator>().runtimeAnimatorController = controller;
			up.transform.position = place.transform.position + GridPosition(others.Length);
			var upevent = up.AddComponent<Up3DObjEvent>();
			upevent.eventtag = up.name;
			if (p.Length > 3 && p[3] != "-") upevent.upevent.Add(Handler(root, p[3]));
			if (p.Length > 4) upevent.downevent.Add(Handler(root, p[4]));
		}

		foreach (var line in lines.Where(l => l.StartsWith("pad ")))
			Pad(closeups, controller, line.Split(' '));
		// "comp PLACE TAG TYPE [off]": a component TYPE on the view's or close-up's object TAG (a renderer: off, it starts
		// switched off); "off PLACE TAG": it starts hidden;
		// "lock PLACE TAG": it starts untappable (collider off); "child PLACE TAG NAME": a plain child object NAME under it;
		// "behind PLACE TAG OVER": it sits behind the object OVER, which takes the taps on it while its collider is on.
		foreach (var p in lines.Where(l => new[] { "comp ", "off ", "lock ", "child ", "behind " }.Any(l.StartsWith)).Select(l => l.Split(' ')))
		{
			var obj = find(p[1], p[2]);
			if (p[0] == "off") obj.SetActive(false);
			else if (p[0] == "behind") obj.transform.position = find(p[1], p[3]).transform.position + new Vector3(0f, 0f, 0.5f);
			else if (p[0] == "lock") ((Behaviour)obj.GetComponent<Collider>() ?? obj.GetComponent<Collider2D>()).enabled = false;
			else if (p[0] == "child") Obj(p[3], obj);
			else
			{
				var added = obj.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(p[3]) ?? x.GetType("UnityEngine." + p[3])).First(t => t != null));
				if (p.Length > 4) ((Renderer)added).enabled = false;
			}
		}
		// "field NAME": the manager's serialized field gets, by its type, a new hidden child NAME, a component on one, or a new value.
		foreach (var name in lines.Where(l => l.StartsWith("field ")).Select(l => l.Substring(6)))
		{
			Type type = stagetype.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).FieldType;
			GameObject child = typeof(UnityEngine.Object).IsAssignableFrom(type) ? Obj(name, root, false) : null;
			Set(manager, name, child == null ? Activator.CreateInstance(type, true) : type == typeof(GameObject) ? child : (object)child.AddComponent(type));
		}
		// "anim NAME STATE SECONDS N HANDLER": the manager's object field NAME plays STATE when shown, a clip of SECONDS whose
		// N events (evenly spread, the last at its end) reach HANDLER through the relay on that object.
		foreach (var p in lines.Where(l => l.StartsWith("anim ")).Select(l => l.Split(' ')))
		{
			var obj = UnityHost.GetField<GameObject>(manager, p[1]);
			float length = float.Parse(p[3]);
			int count = int.Parse(p[4]);
			var clip = new AnimationClip { name = p[2], length = length };
			for (int i = 1; i <= count; i++) clip.AddEvent(new UnityEngine.AnimationEvent { time = length * i / count, functionName = "OnAnimationEvent" });
			obj.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(clip) { DefaultState = p[2] };
			var relay = Handler(root, p[5]);
			obj.AddComponent<AddEventDelegate>().AddEvent(() => relay.Execute());
		}

		var door = manager.transform.Find("BgObjManager/05/脱出ドア").gameObject;
		door.AddComponent<Animator>().runtimeAnimatorController = controller;
		door.AddComponent<AddEventDelegate>();
		root.SetActive(true);
	}

	/// <summary>
	/// "pad CLOSEUP TAG COMPONENT KEYS": a keypad-like component (Tenkey, Tablet, ElectricLight, ...) on the close-up's
	/// object TAG ("-": its own child, CLOSEUP: the close-up itself), with keys Key1..KeyN (KEYS a count) or the named keys (KEYS a comma list).
	/// A key's press, release and drag-off run the component's methods that take the key (On*/Down*, Up*, Moved*);
	/// the component's empty serialized lists get blank lamps, dial faces named after the keys, fonts and stops.
	/// </summary>
	static void Pad(Dictionary<string, GameObject> closeups, RuntimeAnimatorController controller, string[] p)
	{
		GameObject closeup = closeups[p[1]];
		Transform holder = p[2] == "-" ? null : p[2] == p[1] ? closeup.transform : closeup.GetComponentsInChildren<Up3DObjEvent>(true).First(e => e.eventtag == p[2]).transform;
		if (holder == null) holder = Obj(p[3], closeup).transform;
		var pad = holder.gameObject.AddComponent(Type.GetType(p[3] + ", Assembly-CSharp"));
		int count;
		string[] names = int.TryParse(p[4], out count) ? Enumerable.Range(1, count).Select(i => "Key" + i).ToArray() : p[4].Split(',');
		// Keys and lamps sit in rows of four below the close-up's own objects, so they cover none of them.
		int slot = 0;
		Func<string, Up3DObjEvent> padobj = name =>
		{
			var obj = PadObj(holder.gameObject, name, controller);
			obj.transform.position = closeup.transform.position + new Vector3(-0.9f + (slot % 4) * 0.6f, -1.8f - (slot++ / 4) * 0.6f, -0.5f);
			return obj;
		};
		var keys = names.Select(padobj).ToList();
		var handlers = pad.GetType().GetMethods().Where(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(Up3DObjEvent));
		foreach (var key in keys)
			foreach (var m in handlers)
			{
				var list = m.Name.StartsWith("Up") ? key.upevent : m.Name.StartsWith("Moved") ? key.movedevent : key.downevent;
				var method = m;
				var k = key;
				list.Add(new EventDelegate(() => method.Invoke(pad, new object[] { k })));
			}
		var faces = names.Select(name => name.Replace("Key", "")).Where(name => name != "10")
			.Select(name => { var face = Obj(name, holder.gameObject); return (Renderer)face.AddComponent<MeshRenderer>(); }).ToList();
		for (var type = pad.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			foreach (var f in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
			{
				var value = f.GetValue(pad) as System.Collections.ICollection;
				if (f.FieldType == typeof(List<Up3DObjEvent>))
					f.SetValue(pad, new List<Up3DObjEvent> { Off(padobj("Red")), Off(padobj("Green")) });
				else if (f.FieldType == typeof(Up3DObjEvent)) f.SetValue(pad, Off(padobj("Lamp")));
				else if (f.FieldType == typeof(List<Renderer>)) f.SetValue(pad, faces);
				else if (f.FieldType == typeof(List<Texture2D>)) f.SetValue(pad, Enumerable.Range(0, 12).Select(i => new Texture2D(1, 1) { name = "font" + i }).ToList());
				else if (f.FieldType == typeof(List<GameObject>)) f.SetValue(pad, new List<GameObject> { Obj("Effect0", holder.gameObject), Obj("Effect1", holder.gameObject) });
				else if (f.FieldType == typeof(Transform)) f.SetValue(pad, Obj("PushEffect", holder.gameObject).transform);
				else if (f.FieldType == typeof(List<float>) && value.Count == 0) f.SetValue(pad, new List<float> { 0f, -0.5f, -1f });
				else if (f.FieldType == typeof(List<SliderTab.Point>))
					f.SetValue(pad, faces.Select(face => new SliderTab.Point { points = Enumerable.Range(0, 4).Select(i => Obj("Stop" + i, face.gameObject).transform).ToList() }).ToList());
			}
	}

	static Up3DObjEvent PadObj(GameObject parent, string name, RuntimeAnimatorController controller)
	{
		var obj = Obj(name, parent);
		obj.layer = Stage3DLayer;
		obj.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		obj.AddComponent<Animator>().runtimeAnimatorController = controller;
		obj.AddComponent<MeshRenderer>();
		var upevent = obj.AddComponent<Up3DObjEvent>();
		upevent.eventtag = name;
		return upevent;
	}

	/// <summary>A lamp is dark until the code lights it.</summary>
	static Up3DObjEvent Off(Up3DObjEvent lamp)
	{
		lamp.gameObject.SetActive(false);
		return lamp;
	}

	/// <summary>Objects of one view or close-up sit in a 3-wide grid, 1.2 units apart, inside the camera's view.</summary>
	static Vector3 GridPosition(int index)
	{
		return new Vector3(-1.2f + (index % 3) * 1.2f, 3f - (index / 3) * 1.2f, 0f);
	}

	/// <summary>Scene wiring: "Component.Method" on the stage (Stage = its manager), "#TAG" runs CommonMethod's table.</summary>
	static EventDelegate Handler(GameObject root, string spec)
	{
		if (spec.StartsWith("#"))
		{
			string tag = spec.Substring(1);
			return new EventDelegate(() => root.GetComponentInChildren<CommonMethod>(true).ExecutionEvent(tag));
		}
		string[] parts = spec.Split('.');
		MonoBehaviour target = parts[0] == "Stage" ? root.GetComponent<BaseGameManager>()
			: root.GetComponentsInChildren<MonoBehaviour>(true).First(c => c.GetType().Name == parts[0]);
		return new EventDelegate(target, parts[1]);
	}
	#endregion

	#region host's reach into the running game (what a player's finger or eye would do)
	public static BaseGameManager Manager { get { return BaseGameManager.Instance; } }
	public static UIManager UI { get { return Manager.GetUIManager; } }

	/// <summary>Steps until the active scene is loaded, its manager set up and the fade done.</summary>
	public static bool WaitStage(string scene)
	{
		return UnityHost.StepUntil(() => SceneManager.GetActiveScene().name == scene && Manager != null
			&& Manager.IsInit && !CameraFade.IsActive, 60f);
	}

	public static void TapWorld(Camera camera, Vector3 world)
	{
		UnityHost.Tap(camera.WorldToScreenPoint(world));
	}

	/// <summary>Taps a room object through the stage camera, as a finger would.</summary>
	public static void TapBg(string view, string eventtag)
	{
		var obj = Manager.GetBgObj.GetBgObjEvent(view, eventtag);
		TapWorld(Manager.transform.Find("CameraController/StageCamera").GetComponent<Camera>(), obj.transform.position);
	}

	/// <summary>Taps an object in the open close-up through the sub camera.</summary>
	public static void TapUp(string closeup, string eventtag)
	{
		var obj = Manager.GetUpScreen.GetUpObjEvent(closeup, eventtag);
		TapWorld(Manager.transform.Find("CameraController/SubCamera").GetComponent<Camera>(), obj.transform.position);
	}

	/// <summary>The right (or left) arrow of the bottom bar, as NGUI's click would call it.</summary>
	public static void Arrow(bool right)
	{
		var bar = UI.ToolBar.Bottombar;
		UI.ToolBar.OnArrow(right ? bar.RightArrow.CachedTransform : bar.LeftArrow.CachedTransform);
	}
	#endregion
}
