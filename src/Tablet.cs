/*
 * Tracks taps on a tablet. Each new tap moves a highlight effect onto the tapped key, appends the
 * number parsed from the key's name to a running list and passes that list to the callback set by
 * SetEvent. The list only grows until Init clears it. A separate coroutine flashes the alert
 * effect for half a second, then runs an optional callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EscapeSystem;

/// <summary>
/// タブレットのオブジェクトを管理する.
/// </summary>
public class Tablet : MonoBehaviour {
    /// <summary>
    /// プッシュ終了イベントメソッド
    /// </summary>
    public delegate void    PushedKeyCheck(List<int> pushedkeys);

	// 	エフェクトの種類
	public enum Effect {
		Alert	= 0,
		Answer,
	}

    // 終了イベントのメソッドポインタ
    protected PushedKeyCheck    pushedkey_delegate  = null;

	// タブレットエフェクト
	[SerializeField]
	private List<GameObject>	effects;

	// 押したボタンを表示するエフェクト.
	[SerializeField]
	private Transform			pusheffect	= null;

    // プッシュボタン
    protected List<int>         pushkeys    = new List<int>();

	// 前回押したボタン情報.
	private Up3DObjEvent		pushedkey		= null;

    /// <summary>
    /// 初期化時の処理
    /// </summary>
    public virtual void Init()
    {
        // プッシュしたキーの初期化
        pushkeys.Clear();
        pushedkey = null;
    }    

    // キーを押したときの処理.
	public virtual void OnKey(Up3DObjEvent key)
	{
		// Repeat press events from the same key are ignored until UpKey for that key clears
		// pushedkey, so one tap adds one entry.
		if (pushedkey == key) return;
		pushedkey						= key;
		// Reparenting and then zeroing the local position places the highlight on the key's
		// origin.
		pusheffect.parent				= key.CacheTransform;
		pusheffect.localPosition		= Vector3.zero;
		
		// ボタン番号の取得.
		int vKeyNumber = 0;
		int.TryParse(key.ObjName.Replace("Key", string.Empty), out vKeyNumber);
		
		// タブレットの効果音
		AudioController.Play("St07_Tap");
		
		// 有効化
		MyExtention.SetActive(pusheffect, true);
		// プッシュキーをリストにプッシュ
		pushkeys.Add(vKeyNumber);

		// 終了イベントが登録されていたら実行
		if (pushedkey_delegate != null) {
			// The same list object is passed each time, so a receiver that keeps it also sees
			// later taps.
			pushedkey_delegate(pushkeys);
		}
    }

	// キーを離したときの処理.
	public virtual void UpKey(Up3DObjEvent key)
	{
		if (pushedkey != key) return;
		pushedkey						= null;
		MyExtention.SetActive(pusheffect, false);
	}
		
    /// <summary>
    /// イベントを発行/登録させる
    /// </summary>
    /// <param name="pushedevent">イベント</param>
    public void SetEvent(PushedKeyCheck pushedevent)
    {
        pushedkey_delegate  = pushedevent;
    }

    //-----------------------------------------------

	/// <summary>
	/// 効果音の再生.
	/// </summary>
	/// <returns></returns>
	public IEnumerator IAlertActive(Action callback)
	{
		// The tap highlight is hidden first so that only the alert effect shows during its 0.5
		// seconds.
		if (effects.Count == 0) yield break;
		if (pusheffect.gameObject.activeSelf) {
			// 無効化
			MyExtention.SetActive(pusheffect, false);
		}
		SetEffectActive(Effect.Alert, true);
		
		yield return new WaitForSeconds(0.5f);					
		SetEffectActive(Effect.Alert, false);
		if (callback != null) {
			callback();
		}
	}

	public void SetEffectActive(Effect index, bool isactive)
    {
		if (effects.Count == 0) return;
        // The enum value is the list index: Alert uses entry 0 and Answer uses entry 1.
        effects[(int)index].SetActive(isactive);
        
		if (isactive) {
			//音を入れる
			string	vSound = (index == Effect.Answer)? "Tenkey_Open" : "Tenkey_Error";
			AudioController.Play(vSound);				
		}
    }
}
