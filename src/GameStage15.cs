/*
 * Runs a kitchen item chain: a faucet is taken from a closet drawer and fitted at the kitchen
 * point, the empty case is filled at that faucet, the water case is put into the freezer, and the
 * ice case that then appears yields the ice key for the escape door. Progress is kept in Session
 * booleans named after the items, and ownership of items goes through GetItem. Animation callbacks
 * finish the timed steps and release the screen lock taken when they start. UpShowEvent and
 * FreezerDoor both apply the same swap from water case to ice case.
 */
using ConstVariable;
using EscapeSystem;
using GameExtention;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Stage15:GameManager
/// </summary>
public class GameStage15 : BaseGameManager
{
    /// <summary>
    /// BGオブジェクトの蛇口
    /// </summary>
    BgObjEvent bgfaucet;
    /// <summary>
    /// 水を入れるケース
    /// </summary>
    Up3DObj watweincase;
    /// <summary>
    /// 取り付けた蛇口
    /// </summary>
    Up3DObjEvent faucet;
    /// <summary>
    /// 蛇口を取り付ける場所
    /// </summary>
    Up3DObjEvent faucetpoint;
    /// <summary>
    /// 蛇口のアイテム
    /// </summary>
    Up3DObjEvent itemfaucet;
    /// <summary>
    /// 空のケースのアイテム
    /// </summary>
    Up3DObjEvent itememptycase;
    /// <summary>
    /// 水入りケースのアイテム
    /// </summary>
    Up3DObjEvent itemwatercase;
    /// <summary>
    /// 水入りケースをおく場所
    /// </summary>
    Up3DObjEvent watercasepoint;
    /// <summary>
    /// 氷入りケースのアイテム
    /// </summary>
    Up3DObjEvent itemicecase;
    /// <summary>
    /// テンキー
    /// </summary>
    TextureTenkey tenkey;
    /// <summary>
    /// 正解の配列
    /// </summary>
    private List<int> answers = new List<int> { 2, 0, 1, 3 };

    /// <summary>
    /// 初期化
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator IInit()
    {

        // The base coroutine is awaited first, so every lookup below runs only after base setup
        // has finished.
        yield return StartCoroutine(base.IInit());
        // FreezerDoor is registered for the shared freezer door event, so the water-to-ice swap
        // can run before the fridge's own door behavior.
        GetCommonMethod.SetEvent("冷凍庫の扉の開閉", FreezerDoor);
        bgfaucet = GetBgObj.GetBgObjEvent("03", "蛇口");
        watweincase = GetUpScreen.GetUpObj("水入りケース");
        // When the fill animation ends, EmptyCaseInWaterAnimaEnd turns the empty case into the
        // water case and releases the lock set in OnFaucet.
        watweincase.SetAnimationEvent(EmptyCaseInWaterAnimaEnd);
        faucet = GetUpScreen.GetUpObjEvent("キッチン右", "蛇口");
        faucetpoint = GetUpScreen.GetUpObjEvent("キッチン右", "蛇口をつける所");
        itemfaucet = GetUpScreen.GetUpObjEvent("クローゼットの引き出し", "蛇口");
        itememptycase = GetUpScreen.GetUpObjEvent("冷蔵庫", "空のケース");
        itemwatercase = GetUpScreen.GetUpObjEvent("冷蔵庫", "水入りケース");
        watercasepoint = GetUpScreen.GetUpObjEvent("冷蔵庫", "水入りケース位置");
        // The freezer slot starts hidden. OnGetEmptyCase shows it and OnFreezer hides it again
        // once the water case is placed.
        watercasepoint.IsActive = false;
        itemicecase = GetUpScreen.GetUpObjEvent("冷蔵庫", "氷入りケース");
    }

    /// <summary>
    /// 画面遷移終了
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator IFadeEnd()
    {
        yield return StartCoroutine(base.IFadeEnd());
    }

    /// <summary>
    /// エスケープドア解錠
    /// </summary>
    /// <param name="isfirst"></param>
    protected override void EscapeDoorOpen(bool isfirst = true)
    {
        // The door opens only while the ice key is held. The key is consumed, and the base is
        // always called with true, whatever isfirst was.
        if (!Session.GetBoolean("氷の鍵", false))
        {
            return;
        }
        GetItem.ItemUsed("氷の鍵");
        base.EscapeDoorOpen(true);
    }

    /// <summary>
    /// JSONデータから必要な物の有効化
    /// </summary>
    /// <param name="upobjtag"></param>
    protected override void UpShowEvent(string upobjtag)
    {
        base.UpShowEvent(upobjtag);
        // The water case shows as ice only after OnFreezer has set its flag and before
        // OnGetIceCase sets its own. This stops the ice case from coming back after it has been
        // taken.
        if (upobjtag == "冷蔵庫" && Session.GetBoolean("水入りケースを入れる", false) && !Session.GetBoolean("氷入りケースゲット", false))
        {
            itemwatercase.IsActive = false;
            itemicecase.IsActive = true;
        }
    }

    /// <summary>
    /// 蛇口ゲット
    /// </summary>
    public void OnGetFaucet()
    {
        itemfaucet.IsActive = false;
        GetItem.ItemGet("St15_item_Faucet_a", "蛇口", true);
        GetUpScreen.Show("蛇口");
    }

    /// <summary>
    /// 蛇口を取り付ける場所
    /// </summary>
    public void OnFaucetPoint()
    {
        // Fitting needs the faucet item. The background faucet is hidden and the fitted one in the
        // kitchen view is shown in its place.
        if (!Session.GetBoolean("蛇口", false))
        {
            return;
        }
        faucetpoint.IsActive = false;
        GetItem.ItemUsed("蛇口");
        bgfaucet.IsActive = false;
        faucet.IsActive = true;
    }

    /// <summary>
    /// 蛇口から水を注ぐ
    /// </summary>
    public void OnFaucet()
    {
        // Pouring needs the empty case. The up screen stays locked until the animation-end
        // callback unlocks it.
        if (!Session.GetBoolean("空のケース", false))
        {
            return;
        }
        UpLockActive(true);
        GetUpScreen.Show("水入りケース");
        watweincase.AnimationPlay(0, "注水");
        AudioController.Play("St05_Drip");
    }

    /// <summary>
    /// 空のケースアニメ終了
    /// </summary>
    void EmptyCaseInWaterAnimaEnd()
    {
        // The empty case becomes the water case only at the end of the animation, so the item bar
        // does not change mid-pour.
        GetItem.ItemUsed("空のケース");
        GetItem.ItemGet("St15_item_Case_b", "水入りケース", true);
        GetUpScreen.Show("水入りケース");
        UpLockActive(false);
    }

    /// <summary>
    /// 空のケースをゲット
    /// </summary>
    public void OnGetEmptyCase()
    {
        itememptycase.IsActive = false;
        // The freezer slot becomes tappable as soon as the first case is picked up.
        watercasepoint.IsActive = true;
        GetItem.ItemGet("St15_item_Case_a", "空のケース", true);
        GetUpScreen.Show("空のケース");
    }

    /// <summary>
    /// フリーザーを開けた
    /// </summary>
    public void OnFreezer()
    {
        // Once the case has been placed, later taps do nothing. Before that, a tap does nothing
        // unless the water case is held.
        if (Session.GetBoolean("水入りケースを入れる", false))
        {
            return;
        }
        if (!Session.GetBoolean("水入りケース", false))
        {
            return;
        }
        // The flag is what UpShowEvent and FreezerDoor check before they swap the shown water case
        // for the ice case.
        Session.SetBoolean("水入りケースを入れる", true);
        GetItem.ItemUsed("水入りケース");
        watercasepoint.IsActive = false;
        itemwatercase.IsActive = true;
    }

    /// <summary>
    /// 氷入りのケースをゲット
    /// </summary>
    public void OnGetIceCase()
    {
        // The flag is set first so that neither swap path shows the ice case again.
        Session.SetBoolean("氷入りケースゲット", true);
        itemicecase.IsActive = false;
        GetItem.ItemGet("St15_item_Case_c", "氷入りケース", true);
        GetUpScreen.Show("氷入りケース");
    }

    /// <summary>
    /// 氷の鍵ゲット
    /// </summary>
    public void OnGetIceKey()
    {
        // The ice case is traded for the ice key, the item that EscapeDoorOpen checks for.
        GetItem.ItemUsed("氷入りケース");
        GetItem.ItemGet("St15_item_IceKey_a", "氷の鍵", true);
        GetUpScreen.Show("氷の鍵");
        GetUpScreen.SelectShow("氷の鍵");
    }

    /// <summary>
    /// フリーザーを締めた処理
    /// </summary>
    void FreezerDoor()
    {
        // Same condition as in UpShowEvent, so the swap also happens when the door is used and not
        // only when the view is shown.
        if (Session.GetBoolean("水入りケースを入れる", false) && !Session.GetBoolean("氷入りケースゲット", false))
        {
            itemwatercase.IsActive = false;
            itemicecase.IsActive = true;
        }
        // The shared freezer door behavior runs in every case, after the swap check.
        GetObjReference.GetFridge.FreezerDoor();
    }
}
