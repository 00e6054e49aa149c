/*
 * Manages a row of on/off keys. Each release flips the matching entry of a state list between 0
 * and 1, tints the key's renderer to show the state and passes the whole list to the callback set
 * by SetEvent. OnEnable builds the list with one zero per renderer before any key is used. Setting
 * IsKeyActive to false makes the press, release and move handlers do nothing. A single green lamp
 * can be lit with a sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EscapeSystem;

/// <summary>
/// トグルのテンキーのオブジェクトを管理する.
/// </summary>
public class ToggleTenkey : MonoBehaviour {
    /// <summary>
    /// プッシュ終了イベントメソッド
    /// </summary>
    public delegate void    PushedKeyCheck(List<int> pushedkeys);

	/// <summary>
	/// アクティブ状態を取得/設定する.
	/// </summary>
	/// <value><c>true</c> if is key active; otherwise, <c>false</c>.</value>
	public bool	IsKeyActive	{ get; set; }
	
	// 緑のランプオブジェクト
	[SerializeField]
	protected Up3DObjEvent			greenlamp	= null;

    // 終了イベントのメソッドポインタ
    protected PushedKeyCheck    pushedkey_delegate  = null;

    // プッシュボタン
    protected List<int>         pushkeys    = new List<int>();

	// トグルボタン
	[SerializeField]
	protected List<Renderer>		keys;
	
	// キーとなるマテリアルカラー
	[SerializeField]
	protected Color					pressedcolor	= Color.gray;

    void OnEnable()
    {
        // プッシュキー情報構築
        if (pushkeys.Count == 0) {
			// Keys become active only on the first enable; later enables keep both the toggle
			// states and the current IsKeyActive value.
			IsKeyActive		= true;
			
            for (int i = 0; i < keys.Count; ++i)
            {
                pushkeys.Add(0);
            }
        }
    }

    // キーを押したときの処理.
	public virtual void OnTenKey(Up3DObjEvent key)
	{
		if (!IsKeyActive) return;
		
		// ボタン番号の取得.
		int vKeyNumber = 0;
		int.TryParse(key.ObjName.Replace("Key", string.Empty), out vKeyNumber);
		
		// キーを押すアニメーションの再生.
		key.AnimationPlay(0, "押す");
    }

	// キーを離したときの処理.
	public virtual void UpTenKey(Up3DObjEvent key)
	{
		if (!IsKeyActive) return;
		AudioController.Play("Tenkey_Btn");
		
		// ボタン番号の取得.
		int vKeyNumber = 0;
		int.TryParse(key.ObjName.Replace("Key", string.Empty), out vKeyNumber);

		// キーを離すアニメーションの再生
		key.AnimationPlay(0, "離す");
		
		// OnOffの状態を反転
		pushkeys[vKeyNumber - 1]	= (pushkeys[vKeyNumber - 1] != 0)? 0 : 1;
		
		// キーの色を反転
		Color	vColor		= (pushkeys[vKeyNumber - 1] != 0)? pressedcolor : Color.white;
		keys[vKeyNumber - 1].material.color		= vColor;
		
		// 終了イベントが登録されていたら実行
        if (pushedkey_delegate != null) {
            pushedkey_delegate(pushkeys);
        }
    }
	
	// キーが移動中の処理.
	public virtual void MovedTenKey(Up3DObjEvent key)
	{
		if (!IsKeyActive) return;
			
		// キーを離すアニメーションの再生
		key.AnimationPlay(0, "離す");
	}
		
    /// <summary>
    /// 押下時のイベントを登録させる
    /// </summary>
    /// <param name="pushedevent">プッシュしたとき時のイベント</param>
    public void SetEvent(PushedKeyCheck pushedevent)
    {
        pushedkey_delegate  = pushedevent;
    }
    
    /// <summary>
    /// 色の初期化を行います.
    /// </summary>
    public void InitColor()
    {
		// Resets only the colours and leaves the toggle states in pushkeys as they are, so after
		// this call a key can look off while its entry is still 1.
		for (int i = 0; i < keys.Count; i++) {
			keys[i].material.color		= Color.white;
		}
    }

    //-----------------------------------------------

	/// <summary>
	/// 効果音の再生.
	/// </summary>
	/// <returns></returns>
	public void SetLampActive(bool isactive)
    {
		if (greenlamp == null) return;        
        greenlamp.IsActive		= isactive;
        
		if (isactive) {
			//音を入れる
			AudioController.Play("Tenkey_Open");				
		}
    }
}
