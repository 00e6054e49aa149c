/*
 * Turns key releases into slider tab positions. Releasing a key numbered below 10 moves that key's
 * slot to the next point in its tabpoints list, wrapping back to the first, and moves the key to
 * that point. Releasing a key numbered 10 or above passes the current slot list to the callback
 * set by SetEvent. OnEnable must run before any release so the slot list has one entry per
 * tabpoints entry. The lamp methods light a red or green lamp with a matching sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EscapeSystem;

/// <summary>
/// スライダータブ
/// データベースセットアップ必須
/// </summary>
public class SliderTab : MonoBehaviour {

	// プッシュ終了イベントメソッド
	public delegate void	SliderTabCheck(List<int> slidtabs);

	// 終了イベントのメソッドポインタ
	protected SliderTabCheck	slidtab_delegate	= null;

	// テンキーランプ
	[SerializeField]
	protected List<Up3DObjEvent>	tenkeylamps;

	// スライダータブ
	[SerializeField]
	protected List<Renderer>		tabs;

	// タブのポイント(スライダー)
	[Serializable]
	public class Point
	{
		public List<Transform>	points;
	}
	[SerializeField]
	protected List<Point>	tabpoints;

	// スライダー情報
	protected List<int>		slidertabs	= new List<int>();

	// 	ランプの色
	public enum Lamp {
		Red	= 0,
		Green,
	}

	void OnEnable()
	{
		// 現在のタブのセット
		if (slidertabs.Count == 0) {
			for (int i = 0; i < tabpoints.Count; ++i)
	        {
	            slidertabs.Add(0);
	        }
		}
	}

	//-------------------------------------------------------
	// タブを動かす
	public virtual void OnSliderTab(Up3DObjEvent key)
	{
		// ボタン番号の取得
		string	vobjname	= key.ObjName.Replace("Key", string.Empty);
			
		int vKeyNumber = 0;
		int.TryParse(vobjname, out vKeyNumber);		
		
		AudioController.Play("Tenkey_Btn");
		key.AnimationPlay(0, "押す");
	}

	public virtual void UpSliderTab(Up3DObjEvent key)
	{		
		// ボタン番号の取得
		string	vobjname	= key.ObjName.Replace("Key", string.Empty);		
		int 	vKeyNumber 	= 0;
		
		int.TryParse(vobjname, out vKeyNumber);		
		
		key.AnimationPlay(0, "離す");
		// Key numbers start at 1, so key N drives slot N-1. Example: with three points and the
		// slot at 2, the check 2 < 2 fails and the slot wraps to 0.
		if (vKeyNumber < 10) {
			--vKeyNumber;
			slidertabs[vKeyNumber]	= (slidertabs[vKeyNumber] < (tabpoints[vKeyNumber].points.Count - 1)? slidertabs[vKeyNumber] + 1: 0);
			key.Position	= tabpoints[vKeyNumber].points[slidertabs[vKeyNumber]].position;
			
		} else {	
	        if (slidtab_delegate != null) {
	            slidtab_delegate(slidertabs);
	        }
		}
	}

	//-------------------------------------------------------
	/// <summary>
	/// タブが移動中の処理を行います.
	/// </summary>
	/// <param name="key">Key.</param>
	public void MovedSliderTab(Up3DObjEvent key)
	{
		key.AnimationPlay(0, "離す");		
	}

    public void SetEvent(SliderTabCheck pushedevent)
    {
        slidtab_delegate    = pushedevent;
    }

	//-------------------------------------------------------
	public IEnumerator ITenkeyLampActive(Lamp index)
	{
		if (tenkeylamps.Count == 0) yield break;
		SetLampActive(index, true);
		
		yield return new WaitForSeconds(0.15f);					
		SetLampActive(index, false);
	}

	public void SetLampActive(Lamp index, bool isactive)
    {
		if (tenkeylamps.Count == 0) return;        
        tenkeylamps[(int)index].IsActive	= isactive;
        
		if (isactive) {
			//音を入れる
			string	vSound = (index == Lamp.Green)? "Tenkey_Open" : "Tenkey_Error";
			AudioController.Play(vSound);				
		}
    }
		
}
