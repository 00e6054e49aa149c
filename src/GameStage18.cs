/*
 * Runs a chain of steps. Cans in the fridge are tapped aside one by one; the key found there
 * unlocks a kitchen drawer; the piggy bank opens to give a coin; the coin unscrews two bolts on a
 * fingerprint reader. With both bolts off, the clear case and coin go and the reader's gauge can
 * be pressed. The third animation end on the reader sets "正解", the flag the escape door checks.
 * fingerprint_count counts every animation end of the reader, so the call order of the bolt and
 * gauge animations decides which branch runs.
 */
using ConstVariable;
using EscapeSystem;
using GameExtention;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stage18 : ゲームマネージャー
/// </summary>
public class GameStage18 : BaseGameManager
{
    /// <summary>
    /// BGオブジェクトの指紋認証機
    /// </summary>
    BgObjEvent bg_fingerprint;
    /// <summary>
    /// コインが入っている貯金箱
    /// </summary>
    Up3DObj uppig;
    /// <summary>
    /// 指紋認証機
    /// </summary>
    Up3DObj upfingerprint;
    /// <summary>
    /// ミニキーのアイテム
    /// </summary>
    Up3DObjEvent itemkey;
    /// <summary>
    /// 貯金箱のアイテム
    /// </summary>
    Up3DObjEvent itempig;
    /// <summary>
    /// 缶を持つ親
    /// </summary>
    Up3DObjEvent can_parent;
    /// <summary>
    /// クリアケース
    /// </summary>
    Up3DObjEvent clearcase;
    /// <summary>
    /// OKスクリーン
    /// </summary>
    Up3DObjEvent okscreen;
    /// <summary>
    /// テンキー
    /// </summary>
    TextureTenkey tenkey;
    /// <summary>
    /// 缶のゲインオブジェクト
    /// </summary>
    List<TweenObj> cans = new List<TweenObj>();
    /// <summary>
    /// ボルトのゲインオブジェクト
    /// </summary>
    List<Up3DObjEvent> bolts = new List<Up3DObjEvent>();
    /// <summary>
    /// 缶をタップした回数(4回以降はタップ出来ないようにする)
    /// </summary>
    int cantapcount;
    /// <summary>
    /// 指紋認証機のアニメが終了した数
    /// </summary>
    int fingerprint_count;

    /// <summary>
    /// 初期化
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator IInit()
    {
        yield return StartCoroutine(base.IInit());

        // The kitchen lower drawer's shared event is routed here, so a key can gate it.
        GetCommonMethod.SetEvent("キッチン_下段引き出し", OnKitchenCenterBottomDrawer);
        bg_fingerprint = GetBgObj.GetBgObjEvent("05", "指紋認証機");
        uppig = GetUpScreen.GetUpObj("貯金箱");
        uppig.SetAnimationEvent(PigAnimaEnd);
        upfingerprint = GetUpScreen.GetUpObj("指紋認証機");
        upfingerprint.SetAnimationEvent(FingerprintAnimaEnd);
        itemkey = GetUpScreen.GetUpObjEvent("冷蔵庫", "鍵");
        itempig = GetUpScreen.GetUpObjEvent("キッチン中央", "貯金箱");
        can_parent = GetUpScreen.GetUpObjEvent("冷蔵庫", "缶");
        // Each child transform found under the can parent becomes a TweenObj whose position tween
        // reports to CanTweenFinish. List order is tap order.
        List<Transform> tempcans = can_parent.CacheTransform.GetAllChildren<Transform>(true);
        for (int i = 0; i < tempcans.Count; i++)
        {
            TweenObj newtweenobj = new TweenObj(tempcans[i].gameObject);
            newtweenobj.SetFinishEvent(TweenObj.Type.Position, CanTweenFinish);
            cans.Add(newtweenobj);
        }
        clearcase = GetUpScreen.GetUpObjEvent("指紋認証機", "ケース");
        bolts.Add(GetUpScreen.GetUpObjEvent("指紋認証機", "上のボルト"));
        bolts.Add(GetUpScreen.GetUpObjEvent("指紋認証機", "下のボルト"));
        okscreen = GetUpScreen.GetUpObjEvent("指紋認証機", "認証OK");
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
        if (!Session.GetBoolean("正解", false))
        {
            return;
        }
        base.EscapeDoorOpen(true);
    }

    /// <summary>
    /// 缶タップ
    /// </summary>
    public void OnCan()
    {
        // cantapcount is the index of the next can. For example, with four cans, taps one to four
        // move cans[0] to cans[3] and a fifth tap returns here.
        if (cantapcount >= cans.Count)
        {
            return;
        }
        // IsColl stays true while a can moves and is cleared in CanTweenFinish.
        GetUpScreen.IsColl = true;
        cans[cantapcount].Play(TweenObj.Type.Position);
        cantapcount++;
    }

    /// <summary>
    /// 缶のチューイ-ン終了
    /// </summary>
    void CanTweenFinish()
    {
        // Waits five times the current frame's deltaTime. After the last can, the parent's
        // collider is turned off.
        CoroutineCommon.CallWaitForSeconds(Time.deltaTime * 5, () =>
        {
            GetUpScreen.IsColl = false;
            if (cantapcount == cans.Count)
            {
                can_parent.GetColl.enabled = false;
            }
        });
    }

    /// <summary>
    /// 鍵ゲット
    /// </summary>
    public void OnGetKey()
    {
        itemkey.IsActive = false;
        GetItem.ItemGet("St18_item_MiniKey_a", "鍵", true);
        GetUpScreen.Show("鍵");
    }

    /// <summary>
    /// キッチン中央下引き出し
    /// </summary>
    void OnKitchenCenterBottomDrawer()
    {
        // The first tap with the key consumes it and sets the flag without opening. Later taps
        // open the drawer through the shared kitchen object.
        if (!Session.GetBoolean("鍵開けた", false))
        {
            if (!Session.GetBoolean("鍵", false))
            {
                return;
            }
            Session.SetBoolean("鍵開けた", true);
            AudioController.Play("Key_Use");
            GetItem.ItemUsed("鍵");
        }
        else
        {
            GetObjReference.GetKitchen.BottomDrawer();
        }
    }

    /// <summary>
    /// 貯金箱ゲット
    /// </summary>
    public void OnGetPig()
    {
        itempig.IsActive = false;
        GetItem.ItemGet("St18_item_Pig_a", "貯金箱", true);
        GetUpScreen.Show("貯金箱");
    }

    /// <summary>
    /// 貯金箱の蓋を開ける
    /// </summary>
    public void OnPigLid()
    {
        UpLockActive(true);
        // The pig is turned to Euler(175, 0, 0) before the clip, which starts from that pose.
        uppig.LocalRotation = Quaternion.Euler(175, 0, 0);
        uppig.AnimationPlay(0, "オープン");
        AudioController.Play("St18_Cap");
    }

    /// <summary>
    /// 貯金箱の蓋を開けた後の処理
    /// </summary>
    void PigAnimaEnd()
    {
        // After 0.3 s the pig is swapped for the coin, which is selected, and the lock taken in
        // OnPigLid is released.
        CoroutineCommon.CallWaitForSeconds(0.3f, () =>
        {
            GetItem.ItemUsed("貯金箱");
            GetItem.ItemGet("St18_item_Coin_a", "コイン", true);
            GetUpScreen.Show("コイン");
            GetUpScreen.SelectShow("コイン");
            UpLockActive(false);
        });
    }

    /// <summary>
    /// 指紋認証をタップ（ボルトを外す時のみ）
    /// </summary>
    public void OnFingerprint()
    {
        GetUpScreen.IsColl = true;
        GetUpScreen.Show("指紋認証機");
        CoroutineCommon.CallWaitForSeconds(Time.deltaTime * 10, () => { GetUpScreen.IsColl = false; });
    }

    /// <summary>
    /// 上のボルトをタップ
    /// </summary>
    public void OnTopBolt()
    {
        // Removing a bolt needs the coin. The flag tells FingerprintAnimaEnd which bolt to hide,
        // and the top bolt plays on layer 0.
        if (!Session.GetBoolean("コイン", false))
        {
            return;
        }
        Session.SetBoolean("上のボルト", true);
        UpLockActive(true);
        upfingerprint.AnimationPlay(0, "上のボルト");
    }

    /// <summary>
    /// 下のボルトをタップ
    /// </summary>
    public void OnBottomBolt()
    {
        if (!Session.GetBoolean("コイン", false))
        {
            return;
        }
        // The bottom bolt plays on layer 1, so both bolt clips can run at once.
        Session.SetBoolean("下のボルト", true);
        UpLockActive(true);
        upfingerprint.AnimationPlay(1, "下のボルト");
    }

    /// <summary>
    /// ゲージ
    /// </summary>
    public void OnFingerprintDown()
    {
        // The gauge responds only after the clear case is gone, which needs both bolts removed.
        if (clearcase.IsActive)
        {
            return;
        }
        upfingerprint.AnimationPlay(2, "ゲージ");
    }

    /// <summary>
    /// ゲージ
    /// </summary>
    public void OnFingerprintUp()
    {
        if (clearcase.IsActive)
        {
            return;
        }
        // Releasing the press puts the gauge layer back to its waiting clip.
        upfingerprint.AnimationPlay(2, "ゲージ待機");
    }

    /// <summary>
    /// 指紋認証機でのアニメーション終了後の処理
    /// </summary>
    void FingerprintAnimaEnd()
    {
        fingerprint_count++;
        // The first two ends are taken as the bolt clips. Any bolt whose flag is set and that is
        // still visible is hidden, and the lock is released next frame.
        if (fingerprint_count == 1 || fingerprint_count == 2)
        {
            if (Session.GetBoolean("上のボルト", false) && bolts[0].IsActive)
            {
                bolts[0].IsActive = false;
            }
            if (Session.GetBoolean("下のボルト", false) && bolts[1].IsActive)
            {
                bolts[1].IsActive = false;
            }
            CoroutineCommon.CallWaitForOneFrame(() => { UpLockActive(false); });
        }
        else if (fingerprint_count == 3)
        {
            // The third end is taken as the gauge: the puzzle is marked solved, the OK screen
            // shows, and after 0.5 s every up view closes.
            AudioController.Play("Tenkey_Open");
            UpLockActive(true);
            Session.SetBoolean("正解", true);
            bg_fingerprint.IsActive = false;
            okscreen.IsActive = true;
            CoroutineCommon.CallWaitForSeconds(0.5f, () =>
            {
                GetUpScreen.AllClose();
                CoroutineCommon.CallWaitForOneFrame(() => { UpLockActive(false); });
            });
        }
        // Checked after every end. Once both bolts are hidden, the clear case is hidden and the
        // coin is used.
        if (!bolts[0].IsActive && !bolts[1].IsActive)
        {
            clearcase.IsActive = false;
            GetItem.ItemUsed("コイン");
        }
    }
}
