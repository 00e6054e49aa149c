// Host data: what each stage adds to the shared room (names only), as its scene file would hold it.
// Lines as in Scenes.Room and Scenes.BuildStage; "clip STATE SECONDS" gives an animation state a clip whose end sends OnAnimationEvent.
using System.Collections.Generic;
using System.Linq;

public static partial class StageTables
{
	/// <summary>
	/// Built once when the class is first used; Scenes.Setup copies every entry into Scenes.Stages,
	/// and BuildStage appends a stage's lines after the shared Room lines.
	/// </summary>
	public static readonly Dictionary<int, string[]> All = Build();

	/// <summary>
	/// Keys are stage numbers; BuildStage reads the first word of each line and handles the kinds
	/// in separate passes (bg/up/item, then pad, then comp/off/lock/child/behind, then field, then
	/// anim), so an "off" line can come before the object it hides only if that object's "up" line
	/// is also present somewhere in the list.
	/// </summary>
	static Dictionary<int, string[]> Build()
	{
		var all = new Dictionary<int, string[]>();
		// The third word puts St01月の鍵 into the existing ミニテーブル close-up, where it is that
		// close-up's first tappable object: GridPosition(0) is (-1.2, 3, 0) from the close-up.
		// "Stage." binds its release to the manager, and "item 月の鍵" creates a close-up marked as
		// an item.
		all[1] = new[] { "bg 01 月の鍵", "up ミニテーブル St01月の鍵 Stage.OnGetMoonKey", "item 月の鍵" };
		// Eleven named keys; Pad makes dial faces by stripping "Key" and dropping "10", so this
		// list gives ten faces, "0" to "9".
		const string keys0to10 = "Key0,Key1,Key2,Key3,Key4,Key5,Key6,Key7,Key8,Key9,Key10";
		// "#テーブルの俯瞰" runs CommonMethod's table entry for that tag instead of a component method.
		// An item line with a third word goes down the same path as an up line, so "卵" becomes a
		// tappable object inside each egg's item close-up.
		all[2] = new[] { "bg 07 ナイフ #テーブルの俯瞰", "up テーブルの俯瞰 ナイフ Stage.OnGetKnife", "off テーブルの俯瞰 ナイフ",
			"bg 03 鍵入り卵 Bg03Method.OnKitcheCenterTouch", "up キッチン中央 鍵入りの卵 Stage.OnGetKeyEgg", "off キッチン中央 鍵入りの卵",
			"bg 04 偽物の卵 Stage.OnGetDummyEgg", "up 冷蔵庫 偽物の卵 Stage.OnGetFridgeinDummyEgg", "off 冷蔵庫 偽物の卵",
			"item 偽物の卵A 卵 Stage.OnDummyEggAKnife", "item 偽物の卵B 卵 Stage.OnDummyEggBKnife", "item 鍵入り卵 卵 Stage.OnKeyEggKnife",
			"item ナイフ", "item 月の鍵" };
		// ミニテーブル's box is a model of 人形の箱 (dolls, bolt, lid, key), so its pieces take no taps of their own.
		all[3] = new[] { "up ミニテーブル 人形の箱 Stage.OnUpDollBox", "off ミニテーブル 人形の箱", "up ミニテーブル 女の人形", "up ミニテーブル 男の人形",
			"up ミニテーブル ボルト", "up ミニテーブル 箱の扉", "up ミニテーブル St03月の鍵",
			"up クローゼットの引き出し レンチ Stage.OnGetWrench", "off クローゼットの引き出し レンチ", "item レンチ",
			"up 人形の箱 女の人形 Stage.OnWomanDoll", "up 人形の箱 男の人形 Stage.OnManDoll", "up 人形の箱 ボルト",
			"up 人形の箱 月の鍵 Stage.OnGetMoonKey", "lock 人形の箱 月の鍵", "item 月の鍵",
			"bg 01 通常の箱 Bg01Method.OnMinitableTouch", "bg 01 扉が開いた箱 Bg01Method.OnMinitableTouch",
			"bg 01 鍵取得後の箱 Bg01Method.OnMinitableTouch", "bg 01 ボルトの穴", "off 01 扉が開いた箱", "off 01 鍵取得後の箱", "off 01 ボルトの穴",
			"bg 04 写真立て Stage.OnGetPhotFrame", "item 写真立て", "clip ボルト 0.5", "clip 扉開く 0.5" };
		// With TAG equal to the close-up name, the Tenkey component sits on the close-up itself;
		// the count 10 makes keys Key1 to Key10, whose faces are "1" to "9". The added clip is
		// half a second long with one end event.
		all[4] = new[] { "bg 03 ワイヤー", "up キッチン右 St04ワイヤー Stage.OnWaire", "up キッチン右 St04コンタクトケース Stage.OnGetCase",
			"off キッチン右 St04ワイヤー", "off キッチン右 St04コンタクトケース", "up ソファ St04ニッパー Stage.OnGetNipper", "off ソファ St04ニッパー",
			"item ニッパー", "item コンタクトケース 左 Stage.OnCaceCoverLeft", "item コンタクトケース 右 Stage.OnCaceCoverRight",
			"bg 05 テンキー Stage.OnUpTenkey", "up St04テンキー テンキーの光(赤)", "up St04テンキー テンキーの光(緑)",
			"pad St04テンキー St04テンキー Tenkey 10", "off St04テンキー テンキーの光(赤)", "off St04テンキー テンキーの光(緑)", "clip 切れる 0.5" };
		// comp resolves ParticleSystem by searching every loaded assembly for the bare name or the
		// "UnityEngine." form. "-" gives the TextureTenkey its own child; its six keys fill slots
		// 0 to 5 in rows of four, so Key10 sits at x = -0.9 + 0.6 = -0.3 and y = -1.8 - 0.6 =
		// -2.4.
		all[5] = new[] { "bg 01 マグカップ Bg01Method.OnMinitableTouch", "bg 03 やかん有り Bg03Method.OnKitcheLeftTouch",
			"up ミニテーブル St05マグカップ Stage.OnGetMagCup", "off ミニテーブル St05マグカップ",
			"item マグカップ お湯", "up マグカップ 注がれたお湯1", "up マグカップ 注がれたお湯2", "up マグカップ お湯無し Stage.OnColdMagCup",
			"up マグカップ マグカップの水蒸気", "up マグカップ テクスチャ", "off マグカップ お湯", "off マグカップ 注がれたお湯1",
			"off マグカップ 注がれたお湯2", "off マグカップ マグカップの水蒸気",
			"up キッチン左 St05やかん Stage.OnGetKettle", "up キッチン左 St05コンロのスイッチ Stage.OnUpCookingStoveSwitch",
			"up キッチン左 St05やかんの水蒸気", "off キッチン左 St05やかん", "off キッチン左 St05コンロのスイッチ",
			"item やかん やかんの水蒸気", "off キッチン左 St05やかんの水蒸気", "off やかん やかんの水蒸気",
			"comp キッチン左 St05やかんの水蒸気 ParticleSystem", "comp やかん やかんの水蒸気 ParticleSystem",
			"comp マグカップ マグカップの水蒸気 ParticleSystem", "comp マグカップ テクスチャ MeshRenderer",
			"bg 05 テンキー Stage.OnTenkey", "bg 05 テンキー正解後", "off 05 テンキー正解後", "up St05テンキー",
			"pad St05テンキー - TextureTenkey Key1,Key2,Key3,Key4,Key5,Key10", "clip スイッチオン 0.5", "clip お湯が注がれる 0.5" };
		// View 01 already holds ソファ and ミニテーブル, so 状態1 to 状態3, ルンバ and カーペット take grid indexes 2
		// to 6; カーペット at index 6 lands at (-1.2, 3 - 2 × 1.2 = 0.6). うさ is found through the ルンバ
		// close-up's event tag, so the TweenPosition goes on that object, not on St06うさ.
		all[6] = new[] { "bg 01 状態1", "bg 01 状態2", "bg 01 状態3", "bg 02 状態1", "bg 02 状態2", "bg 03 状態1", "bg 03 状態2",
			"off 01 状態2", "off 01 状態3", "off 02 状態2", "off 03 状態2", "bg 01 ルンバ Stage.OnRoomba", "bg 01 カーペット Stage.OnCarpet",
			"up ソファ St06うさ Stage.OnGetUsa", "off ソファ St06うさ", "item うさ", "up ルンバ うさ", "off ルンバ うさ",
			"up ルンバ ボディ Stage.OnUpOnRoomba", "comp ルンバ うさ TweenPosition", "up カーペット ルンバ", "off カーペット ルンバ",
			"bg 05 テンキー Stage.OnTenkey", "up テンキー", "pad テンキー - Tenkey " + keys0to10 };
		// The keypad's holder is the テンキー object inside the タブレット close-up. Its keys are made as
		// that object's children, so the later "off" line hides them together with it.
		all[7] = new[] { "up キッチン上 St07タブレット Stage.OnGetTablet", "off キッチン上 St07タブレット",
			"item タブレット 電源 Stage.OnTabletPowerOn", "up タブレット テンキー", "up タブレット 鍵 Stage.OnTabletKey", "up タブレット ドアオープン",
			"off タブレット テンキー", "off タブレット 鍵", "off タブレット ドアオープン", "pad タブレット テンキー Tablet 10" };
		// An "up" line with only a close-up name creates an empty close-up; the pad line needs one
		// to exist, because Pad looks it up by name.
		all[8] = new[] { "bg 06 フィルム Stage.OnGetFilm", "item フィルム", "bg 07 壁 Stage.OnWallFilm",
			"bg 07 壁のフィルムのアップ Stage.OnUpWallFilm", "off 07 壁のフィルムのアップ",
			"bg 05 テンキー Stage.OnTenkey", "up テンキー", "pad テンキー - Tenkey " + keys0to10 };
		// lock disables the 3D BoxCollider that up objects carry, falling back to a Collider2D.
		// Names without "Key" pass through unchanged, so ElectricLight gets faces "0", "1" and
		// "2".
		all[9] = new[] { "bg 01 状態1", "bg 01 状態2", "bg 07 状態1 Stage.OnElectricLight", "bg 07 状態2 Stage.OnElectricLight", "bg 07 状態3",
			"bg 08 状態1", "bg 08 状態2", "off 01 状態2", "off 07 状態2", "off 07 状態3", "off 08 状態2",
			"up クローゼットの扉 St09服", "off クローゼットの扉 St09服", "up キッチン中央 St09電球 Stage.OnGetLight", "off キッチン中央 St09電球",
			"item 電球", "up 電灯 右", "off 電灯 右", "up 電灯 右のソケット Stage.OnUpRightSocket", "up 電灯 左の電球", "up 電灯 中央の電球",
			"up 電灯 右の電球", "lock 電灯 左の電球", "lock 電灯 中央の電球", "lock 電灯 右の電球", "pad 電灯 - ElectricLight 0,1,2" };
		// St10テンキー is a tag in three close-ups and also a close-up name: tags are looked up within
		// one close-up, and close-ups by name, so these do not clash.
		all[10] = new[] { "bg 02 状態1 Stage.OnWallFlower", "bg 02 状態2", "off 02 状態2", "bg 06 状態1", "bg 06 状態2", "off 06 状態2",
			"bg 04 ステッカー Stage.OnGetSticker", "up 冷蔵庫 St10ステッカー Stage.OnGetSticker", "up クローゼットの引き出し St10月の鍵 Stage.OnGetMoonKey",
			"up クローゼット St10テンキー", "up クローゼット St10テンキー答え", "off クローゼット St10テンキー答え",
			"up クローゼットの扉 St10テンキー", "up クローゼットの扉 St10テンキー答え", "off クローゼットの扉 St10テンキー答え",
			"up クローゼットの引き出し St10テンキー", "up クローゼットの引き出し St10テンキー答え", "off クローゼットの引き出し St10テンキー答え",
			"up St10テンキー", "pad St10テンキー - TextureTenkey Key1,Key2,Key3,Key10", "item ステッカー", "item 月の鍵" };
		// The fifth word "off" on a comp line makes BuildStage switch the added MeshRenderer off.
		// ToggleTenkey gets keys Key1 to Key6, and the printer clip lasts one second.
		all[11] = new[] { "bg 04 写真立て Stage.OnGetPictureStand", "bg 05 テンキー Stage.OnTenkey", "up ゴミ箱の俯瞰 カートリッジ Stage.OnGetCartridge",
			"up テーブルの俯瞰 プリンター Stage.OnPrinter", "clip 印刷開始1 1", "up テーブルの俯瞰 インク空", "up テーブルの俯瞰 インク有り",
			"off テーブルの俯瞰 インク有り", "up テーブルの俯瞰 写真 Stage.OnGetPhoto", "item 写真立て", "up 写真立て プリント写真 Stage.OnPictureStand",
			"comp 写真立て プリント写真 MeshRenderer off", "up テンキー", "pad テンキー - ToggleTenkey 6", "item カートリッジ", "item 写真" };
		// Close-ups are keyed by name, so "item タブレット" and the later up lines build one close-up:
		// the item line sets its type and the up lines add objects to it.
		all[12] = new[] { "bg 05 テンキー Stage.OnTenkey", "up ソファ タブレット Stage.OnGetTablet", "item タブレット",
			"up タブレット 電源 Stage.OnTabletPowerOn", "up タブレット 見取り図", "off タブレット 見取り図",
			"up St12テンキー", "pad St12テンキー - Tenkey 10" };
		// PC is both a tag in テーブルの俯瞰 and the name of its own close-up, where 本体 and ディスプレイ live.
		all[13] = new[] { "bg 05 テンキー Stage.OnTenkey", "up クローゼットの扉 Tシャツ Stage.OnCloths1", "up クローゼットの扉 ドレス Stage.OnCloths2",
			"up クローゼットの扉 CD Stage.OnGetCD", "up テーブルの俯瞰 PC Stage.OnPC", "up PC 本体 Stage.OnUpPC", "up PC ディスプレイ", "off PC ディスプレイ",
			"item CD", "up テンキー", "pad テンキー - TextureTenkey Key1,Key2,Key3,Key4,Key10" };
		// "clip 開ける 1 3" gives a one-second clip three events, all at its end, since Clip places
		// every event at the clip's length. behind moves 月の鍵 to クリアボックス's position, 0.5 further
		// along z, so the box takes the taps while its collider is on.
		all[14] = new[] { "bg 07 クリアボックス", "bg 07 鍵", "up キッチン中央 St14取手 Stage.OnGetDriverHandle",
			"up 冷蔵庫 St14ボトル Stage.OnGetBottle", "up キッチン右 St14栓抜き Stage.OnGetOpener", "clip 開ける 1 3",
			"up テーブルの俯瞰 クリアボックス Stage.OnClearBox", "up テーブルの俯瞰 月の鍵 Stage.OnGetMoonKey",
			"behind テーブルの俯瞰 月の鍵 クリアボックス",
			"item ドライバーの取手", "up ドライバーの取手 取手 Stage.OnGetDriver", "item ボトル", "up ボトル ボトル Stage.OnUpBottle", "item 栓抜き",
			"item ドライバーの芯", "up ドライバーの芯 芯 Stage.OnGetDriver", "item ドライバー", "item 月の鍵" };
		// The three ice-case states are separate objects in the 冷蔵庫 close-up, and all but the
		// empty case start hidden.
		all[15] = new[] { "bg 03 蛇口", "up クローゼットの引き出し 蛇口 Stage.OnGetFaucet", "up キッチン右 蛇口をつける所 Stage.OnFaucetPoint",
			"up キッチン右 蛇口 Stage.OnFaucet", "off キッチン右 蛇口", "up 冷蔵庫 空のケース Stage.OnGetEmptyCase",
			"up 冷蔵庫 水入りケース位置 Stage.OnFreezer", "off 冷蔵庫 水入りケース位置", "up 冷蔵庫 水入りケース", "off 冷蔵庫 水入りケース",
			"up 冷蔵庫 氷入りケース Stage.OnGetIceCase", "off 冷蔵庫 氷入りケース", "item 水入りケース", "clip 注水 1",
			"item 蛇口", "item 空のケース", "item 氷入りケース", "up 氷入りケース 氷 Stage.OnGetIceKey", "item 氷の鍵" };
		// The manager's tableset_camera field is read by reflection: a Unity object type gets a
		// new hidden child of that name (or a component added to it), and any other type gets a
		// new instance. GameStage16 must declare that field, because FieldType is read from it
		// directly.
		all[16] = new[] { "field tableset_camera", "bg 07 テーブルセット", "off 07 テーブルセット", "bg 03 ハートの皿", "bg 05 テンキー Stage.OnTenkey",
			"up キッチン中央 ハートの皿 Stage.OnGetHeartDish", "up キッチン上 スペードの皿 Stage.OnGetSpadeDish",
			"up キッチン左 クローバーの皿 Stage.OnGetCloverDish", "up キッチン中央 ダイヤの皿 Stage.OnGetDiamondDish",
			"up テーブルの俯瞰 テーブルセットの俯瞰 Stage.OnTableSetOver", "up テーブルの俯瞰 ハートの皿", "up テーブルの俯瞰 スペードの皿",
			"up テーブルの俯瞰 クローバーの皿", "up テーブルの俯瞰 ダイヤの皿", "off テーブルの俯瞰 ハートの皿", "off テーブルの俯瞰 スペードの皿",
			"off テーブルの俯瞰 クローバーの皿", "off テーブルの俯瞰 ダイヤの皿", "up テーブルの俯瞰 ハートのマット Stage.OnHeartMat",
			"up テーブルの俯瞰 スペードのマット Stage.OnSpadeMat", "up テーブルの俯瞰 クローバーのマット Stage.OnCloverMat",
			"up テーブルの俯瞰 ダイヤのマット Stage.OnDiamondMat", "item ハートの皿", "item スペードの皿", "item クローバーの皿", "item ダイヤの皿",
			"up テンキー", "pad テンキー - TextureTenkey Key1,Key2,Key3,Key4,Key10" };
		// ToggleTenkey gets seven keys: Key1 to Key4 in the first row and Key5 to Key7 in the
		// second. Any lamps that the component's fields receive continue the same slot count.
		all[17] = new[] { "bg 01 箱(鍵有り)", "off 01 箱(鍵有り)", "bg 01 箱(鍵無し)", "off 01 箱(鍵無し)", "bg 07 ダイス",
			"up テーブルの俯瞰 ダイス Stage.OnGetDice", "up テーブルの俯瞰 ボードゲーム Stage.OnBordGame", "up ミニテーブル 箱 Stage.OnBox",
			"up ミニテーブル 月の鍵 Stage.OnGetKey", "up 箱 月の鍵 Stage.OnGetKey", "up 箱 テンキー", "pad 箱 テンキー ToggleTenkey 7", "clip 開く 1",
			"item 月の鍵", "item ダイス", "up ボードゲーム" };
		// On an up line the fourth word handles release and the fifth handles press. The child
		// lines add plain objects 缶1 to 缶3 under 缶, with no collider of their own.
		all[18] = new[] { "bg 05 指紋認証機 Stage.OnFingerprint",
			"up 冷蔵庫 缶 Stage.OnCan", "child 冷蔵庫 缶 缶1", "child 冷蔵庫 缶 缶2", "child 冷蔵庫 缶 缶3", "up 冷蔵庫 鍵 Stage.OnGetKey", "item 鍵",
			"up キッチン中央 貯金箱 Stage.OnGetPig", "item 貯金箱 蓋 Stage.OnPigLid", "item コイン",
			"up 指紋認証機 ケース", "up 指紋認証機 上のボルト Stage.OnTopBolt", "up 指紋認証機 下のボルト Stage.OnBottomBolt",
			"up 指紋認証機 指紋 Stage.OnFingerprintUp Stage.OnFingerprintDown", "up 指紋認証機 認証OK", "off 指紋認証機 認証OK",
			"clip オープン 0.5", "clip 上のボルト 0.5", "clip 下のボルト 0.5", "clip ゲージ 0.5" };
		// From these four names Pad makes faces "0", "1" and "9", leaving out Key10.
		all[19] = new[] { "bg 01 メモ", "off 01 メモ", "bg 02 鉛筆削り Stage.OnGetPencilCut", "bg 07 鉛筆", "bg 05 テンキー Stage.OnTenkey",
			"up テーブルの俯瞰 鉛筆 Stage.OnGetPencil", "up ミニテーブル メモ Stage.OnMemo", "up ミニテーブル ヒント", "off ミニテーブル ヒント",
			"up メモ メモ Stage.OnUpMemo", "up メモ ヒント", "off メモ ヒント",
			"item 鉛筆 鉛筆 Stage.OnGetShavedPencil", "item 鉛筆削り 鉛筆削り Stage.OnGetShavedPencil", "item 削った鉛筆",
			"up テンキー", "pad テンキー - Tenkey Key0,Key1,Key9,Key10", "clip 削る 0.5" };
		// SliderTab's list of points gets one point per face ("1" to "4"), each with four stop
		// transforms, Stop0 to Stop3, under that face.
		all[20] = new[] { "bg 01 屋根", "off 01 屋根", "field tableset_camera",
			"up ミニテーブル ミニハウスの俯瞰 Stage.OnMiniHouseOver", "up ミニテーブル 屋根 Stage.OnRoof",
			"up ミニテーブル ミニタンス Stage.OnGetShelf", "up ミニテーブル ミニハウス Stage.OnMiniHouse",
			"item ミニタンス 上段 Stage.OnTopDrawer", "item ミニタンス 中段 Stage.OnMiddleDrawer", "item ミニタンス 下段 Stage.OnBottomDrawer",
			"up ミニハウス スライダー Stage.OnSliderTab", "up スライダー", "pad スライダー - SliderTab Key1,Key2,Key3,Key4,Key10" };
		// Kept as a list so the loops below can append their generated lines before the conversion
		// to an array.
		var s21 = new List<string> { "bg 01 車", "bg 01 バス", "bg 01 自転車", "bg 01 おもちゃ置いた", "bg 07 おもちゃ置いた", "bg 07 台座電源ON",
			"off 01 おもちゃ置いた", "off 07 おもちゃ置いた", "off 07 台座電源ON", "field stand_camera",
			"up テーブルの仰視 電池 Stage.OnGetBattery", "up ミニテーブル 車 Stage.OnGetCar", "up ミニテーブル バス Stage.OnGetBus",
			"up ミニテーブル 自転車 Stage.OnGetBike", "up テーブルの俯瞰 台座俯瞰 Stage.OnStandOver", "up テーブルの俯瞰 台座 Stage.OnSetBattery",
			"up テーブルの俯瞰 右 Stage.OnRightStand", "up テーブルの俯瞰 中央 Stage.OnCenterStand", "up テーブルの俯瞰 左 Stage.OnLeftStand",
			"up テーブルの俯瞰 月の鍵 Stage.OnGetKey", "item 車", "item バス", "item 自転車", "item 電池", "item 月の鍵", "clip 開く 0.5" };
		// Shown later by the code: the stand's battery and number display, and the toys set on the stand (these take
		// no tap of their own: a tap on a set toy reaches its place, which gives the toy back).
		foreach (var tag in new[] { "電池", "数字表示", "車", "バス", "自転車" })
			s21.AddRange(new[] { "up テーブルの俯瞰 " + tag, "off テーブルの俯瞰 " + tag });
		// Combined with the loop above, five tags give ten up/off lines, and three more lines lock
		// the toys, so a tap on a set toy falls through to its place.
		foreach (var tag in new[] { "車", "バス", "自転車" }) s21.Add("lock テーブルの俯瞰 " + tag);
		all[21] = s21.ToArray();
		// 22: the dial from the closet drawer fits the safe on the mini table (seen from its front), four dials open it.
		all[22] = new[] {
			"bg 01 取手 Bg01Method.OnMinitableTouch", "bg 01 開ける Bg01Method.OnMinitableTouch", "bg 01 鍵ゲット Bg01Method.OnMinitableTouch",
			"off 01 取手", "off 01 開ける", "off 01 鍵ゲット",
			"up クローゼットの引き出し ダイヤル Stage.OnGetDial", "item ダイヤル",
			"up ミニテーブル 金庫正面 Stage.OnSafeFront", "up ミニテーブル 金庫 Stage.OnSafe", "up ミニテーブル ダイヤル一式",
			"up ミニテーブル ダイヤル", "off ミニテーブル ダイヤル",
			"up ミニテーブル ダイヤル/ダイヤル1 Stage.OnDial1", "up ミニテーブル ダイヤル/ダイヤル2 Stage.OnDial2",
			"up ミニテーブル ダイヤル/ダイヤル3 Stage.OnDial3", "up ミニテーブル ダイヤル/ダイヤル4 Stage.OnDial4",
			"up ミニテーブル 月の鍵 Stage.OnGetKey", "item 月の鍵", "clip 開ける 0.5", "field safe_camera" };
		// 23: the bottle from the fridge fills the humidifier; condensation and the calendar give the door keypad's code.
		all[23] = new[] {
			"bg 01 結露", "bg 02 結露", "bg 08 結露", "off 01 結露", "off 02 結露", "off 08 結露",
			"bg 07 カレンダー #テーブルの俯瞰", "bg 02 加湿器 Stage.OnHumidifier", "bg 05 テンキー Stage.OnTenKey",
			"up 冷蔵庫 ペットボトル Stage.OnGetWaterBottle", "item ペットボトル",
			"up テーブルの俯瞰 カレンダー Stage.OnGetCalendar", "item カレンダー",
			"up 加湿器 給水", "up 加湿器 水不足 Stage.OnWaterSupply", "up 加湿器 水満タン", "off 加湿器 給水", "off 加湿器 水満タン",
			"up テンキー", "pad テンキー - TextureTenkey Key1,Key2,Key3,Key4,Key5,Key10" };
		// 24: the sponge cleans the mug; the box on the fridge opens to its code; its key goes into the golden rabbit.
		all[24] = new[] {
			"bg 07 マグカップ #テーブルの俯瞰", "bg 04 箱 Stage.OnKeyBox", "bg 04 開いた Stage.OnKeyBox", "off 04 開いた",
			"bg 02 黄金のうさぎ Stage.OnRabbit",
			"up テーブルの俯瞰 マグカップ Stage.OnGetMugCup", "up キッチン右 スポンジ Stage.OnGetSponge",
			"item マグカップ マグカップ Stage.OnUpMugCup", "item スポンジ", "item 綺麗なマグカップ",
			"up 箱 箱テンキー", "up 箱 鍵 Stage.OnGetKey", "pad 箱 箱テンキー St24Tenkey 3", "item 鍵",
			"up 黄金のうさぎ 鍵穴 Stage.OnUpRabbit", "clip 開く 0.5" };
		// 25: the clock's hands lift the planetarium's lid; its switch darkens the room; the keypad's code; the ending.
		all[25] = Enumerable.Range(1, 8).SelectMany(i => new[] { "bg 0" + i + " 電気OFF", "off 0" + i + " 電気OFF" }).Concat(new[] {
			"bg 01 プラネタリウム Stage.OnPlanetalium", "bg 01 蓋オープン Stage.OnPlanetalium", "off 01 蓋オープン",
			"bg 05 テンキー Stage.OnTenkey",
			"up プラネタリウム スイッチ正面 Stage.OnPlanetaliumSwitchZoom", "up プラネタリウム 蓋",
			"up プラネタリウム スイッチ Stage.OnPlanetaliumSwitch",
			"up 時計 長針", "up 時計 短針", "up 時計 長針ボタン Stage.OnLongNeedleRelease Stage.OnLongNeedle",
			"up 時計 短針ボタン Stage.OnShortNeedleRelease Stage.OnShortNeedle", "up 時計 OKボタン Stage.NeedlesCheckRelease Stage.NeedlesCheck",
			"up 時計 時計テンキーの光(赤)", "up 時計 時計テンキーの光(緑)", "off 時計 時計テンキーの光(赤)", "off 時計 時計テンキーの光(緑)",
			"up テンキー", "pad テンキー - TextureTenkey 10", "clip スイッチON 0.5",
			"field safe_camera", "field flower", "field edobj", "anim edobj エンディング 6 3 Stage.FlowerOn" }).ToArray();
		// Every stage from 1 to 25 has an entry, matching the 25 stage scenes that Setup
		// registers.
		return all;
	}
}
