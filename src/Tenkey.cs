/*
 * Collects a code from a keypad. Keys numbered below 10 append their number to a list, and any key
 * numbered 10 or above submits the list to the callback set by SetEvent. The list is not emptied
 * on submit; Init clears it for a fresh entry. The lamp methods flash a red or green lamp with an
 * error or open sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EscapeSystem;

/// <summary>
/// テンキーのオブジェクトを管理する.
/// </summary>
public class Tenkey : MonoBehaviour {
    /// <summary>
    /// プッシュ終了イベントメソッド
    /// </summary>
    public delegate void    PushedKeyCheck(List<int> pushedkeys);

	// 	ランプの色
	public enum TenkeyLamp {
		Red	= 0,
		Green,
	}

	// テンキーランプ
	[SerializeField]
	protected List<Up3DObjEvent>	tenkeylamps;


    // 終了イベントのメソッドポインタ
    protected PushedKeyCheck    pushedkey_delegate  = null;

    // プッシュボタン
    protected List<int>         pushkeys    = new List<int>();

    /// <summary>
    /// 初期化時の処理
    /// </summary>
    public virtual void Init()
    {
        // プッシュしたキーの初期化
        pushkeys.Clear();

    }

    // キーを押したときの処理.
	public virtual void OnTenKey(Up3DObjEvent key)
	{
		// ボタン番号の取得.
		int vKeyNumber = 0;
		// A name that does not parse as a number leaves vKeyNumber at 0, which is then stored like
		// any other digit key.
		int.TryParse(key.ObjName.Replace("Key", string.Empty), out vKeyNumber);
		AudioController.Play("Tenkey_Btn");

		// キーを押すアニメーションの再生.
		key.AnimationPlay(0, "押す");
		
		
		if (vKeyNumber < 10) {
			// プッシュキーをリストにプッシュ
			pushkeys.Add(vKeyNumber);
		} else {	
	        // 終了イベントが登録されていたら実行
	        if (pushedkey_delegate != null) {
	            pushedkey_delegate(pushkeys);
	        }
		}
    }

	// キーを離したときの処理.
	public virtual void UpTenKey(Up3DObjEvent key)
	{
		// キーを離すアニメーションの再生
		key.AnimationPlay(0, "離す");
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
	public IEnumerator ITenkeyLampActive(TenkeyLamp index)
	{
		if (tenkeylamps.Count == 0) yield break;
		
		SetLampActive(index, true);		
		// Runs as a coroutine, and the lamp stays on for 0.15 seconds.
		yield return new WaitForSeconds(0.15f);					
		SetLampActive(index, false);
	}

	public void SetLampActive(TenkeyLamp index, bool isactive)
    {
		if (tenkeylamps.Count == 0) return;        
        // Red maps to entry 0 and Green to entry 1; with an empty lamp list nothing happens.
        tenkeylamps[(int)index].IsActive	= isactive;
        
		if (isactive) {
			//音を入れる
			string	vSound = (index == TenkeyLamp.Green)? "Tenkey_Open" : "Tenkey_Error";
			AudioController.Play(vSound);				
		}
        
    }
	
}
