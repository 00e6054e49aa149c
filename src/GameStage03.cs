/*
 * Runs stage three, a doll-box puzzle. Tapping the woman doll turns it. Tapping the man doll first
 * needs the wrench: it plays the box's bolt animation and sets "レンチ使用", and only after that do
 * taps turn it. Each doll's turn count cycles 0–7. When both reach 6, "正解" is set, the box lid
 * opens, and the moon key inside becomes pickable. BoxAnimationEnd handles the end of the box
 * animations in order: the first removes the bolts, later ones enable the key, and each unlocks
 * the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameExtention;
using EscapeSystem;
using UI;

public class GameStage03 : BaseGameManager
{
	Up3DObj dollbox;
	Up3DObjEvent moonkey;
	Up3DObjEvent wrench;
	List<Up3DObjEvent> dolls;
	List<Up3DObjEvent> mocdolls;
	List<Up3DObjEvent> bolts;
	List<BgObjEvent> bgs;
	List<int> rotecounts;
	List<int> answers;
	bool isdoor = false;

	public GameStage03()
	{
		dolls = new List<Up3DObjEvent>();
		mocdolls = new List<Up3DObjEvent>();
		bolts = new List<Up3DObjEvent>();
		bgs = new List<BgObjEvent>();

		// Index 0 tracks the woman doll and index 1 the man doll. The puzzle is solved when both
		// counts equal 6.
		rotecounts = new List<int>() { 0, 0 };	//現在の回転数
		answers = new List<int>() { 6, 6 };		//正解回転数
	}

	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());
		//背景初期化
		GetUpScreen.GetUpObjEvent("ミニテーブル", "人形の箱").IsActive = true;
		wrench = GetUpScreen.GetUpObjEvent("クローゼットの引き出し", "レンチ");
		wrench.IsActive = true;
		moonkey = GetUpScreen.GetUpObjEvent("人形の箱","月の鍵");
		dollbox = GetUpScreen.GetUpObj("人形の箱");
		dollbox.SetAnimationEvent(BoxAnimationEnd);
		dolls.Add(GetUpScreen.GetUpObjEvent("人形の箱","女の人形"));
		dolls.Add(GetUpScreen.GetUpObjEvent("人形の箱","男の人形"));
		mocdolls.Add(GetUpScreen.GetUpObjEvent("ミニテーブル","女の人形"));
		mocdolls.Add(GetUpScreen.GetUpObjEvent("ミニテーブル","男の人形"));
		bolts.Add(GetUpScreen.GetUpObjEvent("人形の箱","ボルト"));
		bolts.Add(GetUpScreen.GetUpObjEvent("ミニテーブル","ボルト"));

		bgs.Add(GetBgObj.GetBgObjEvent("01","通常の箱"));
		bgs.Add(GetBgObj.GetBgObjEvent("01","扉が開いた箱"));
		bgs.Add(GetBgObj.GetBgObjEvent("01","鍵取得後の箱"));
		bgs.Add(GetBgObj.GetBgObjEvent("01", "ボルトの穴"));
	}

	protected override IEnumerator IFadeEnd()
	{
		yield return StartCoroutine(base.IFadeEnd());
	}

	protected override void EscapeDoorOpen(bool isfirst = true)
	{
		if(!Session.GetBoolean("月の鍵", false))
			return;
		AudioController.Play("Key_Use");
		GetItem.ItemUsed("月の鍵");
		base.EscapeDoorOpen();
	}

	public void OnGetPhotFrame()
	{
		GetBgObj.GetBgObjEvent("04","写真立て").IsActive = false;
		GetItem.ItemGet("St03_item_PictStand_a","写真立て",true);
		GetUpScreen.Show("写真立て");
	}
	public void OnGetWrench()
	{
		wrench.IsActive = false;
		GetItem.ItemGet("St03_item_Wrench_a","レンチ",true);
		GetUpScreen.Show("レンチ");
	}

	public void OnUpDollBox()
	{
		if(!Session.GetBoolean("正解",false))
		{
			// Until the puzzle is solved, each opening of the box resets both counts and doll
			// rotations, so a half-done attempt starts over.
			for(int i = 0; i < rotecounts.Count; i++) rotecounts[i] = 0;
			dolls.ForEach(doll =>
				{
					doll.LocalRotation = Quaternion.identity;
				});
		}
		GetUpScreen.Show("人形の箱");
	}


	public void OnGetMoonKey()
	{
		// The moon key is hidden in both close-ups, and the box background changes from the open
		// box to the box after the key is taken.
		GetUpScreen.GetUpObjEvent("ミニテーブル","St03月の鍵").IsActive = false;
		moonkey.IsActive = false;
		bgs[1].IsActive = false;
		bgs[2].IsActive = true;
		GetItem.ItemGet("St01_item_key","月の鍵",true);
		GetUpScreen.Show("月の鍵");
		GetUpScreen.SelectShow("月の鍵");
	}

	/////////////////
	//お人形さんゲーム//
	/////////////////
	public void OnWomanDoll()
	{
		DollRotation(0);
	}

	public void OnManDoll()
	{
		// A true "レンチ" flag takes priority: the bolt animation runs and the screen stays locked
		// until BoxAnimationEnd unlocks it. Rotation happens only when "レンチ" is false and "レンチ使用"
		// is true.
		if(Session.GetBoolean("レンチ",false))
		{
			AudioController.Play("St03_BoltUp");
			Session.SetBoolean("レンチ使用",true);
			UpLockActive(true);
			GetItem.ItemUsed("レンチ");
			dollbox.AnimationPlay(0,"ボルト");
			bgs[3].IsActive = true;
		}
		else if(Session.GetBoolean("レンチ使用",false))
		{
			DollRotation(1);
		}
	}

	private void BoxAnimationEnd()
	{
		// isdoor starts false, so the first animation end (the bolt animation) hides both bolt
		// copies. Any later end, such as after "扉開く", enables the moon key's collider.
		if(!isdoor)
		{
			isdoor = true;
			//ボルトオブジェクト消して
			bolts.ForEach(bolt =>
				{
					bolt.IsActive = false;
				});
		}
        else
        {
			moonkey.GetColl.enabled = true;
		}
        // The unlock is delayed by one frame using CoroutineCommon.
        CoroutineCommon.CallWaitForOneFrame(() =>
            {
                UpLockActive(false);
            });
	}

	private void DollRotation(int index)
	{
		// Once solved, the dolls no longer turn.
		if(Session.GetBoolean("正解",false)) return;
        AudioController.Play("St03_Usagi_slide");

        //偶数は１回転すると-45、奇数は+45回転する
        bool isodd = index == 0;

		// The count wraps after 7: a count of 3 becomes 4, and 7 becomes 0.
		rotecounts[index] = 7 > rotecounts[index] ? rotecounts[index] + 1 : 0;

		//現在の回転数 0~7回転
		float angle = isodd ? 45 * rotecounts[index] : -45 * rotecounts[index];
		Quaternion rotation = Quaternion.Euler(0, angle, 0);

		//回転処理
		if(isodd)
		{
			IEnumerator e = IDollRotation(index, rotation);
			StopCoroutine(e);
			StartCoroutine(e);
		}
		else
		{
			IEnumerator e = IDollRotation(index, rotation);
			StopCoroutine(e);
			StartCoroutine(e);
		}
		AnswerCheck();
	}

	private IEnumerator IDollRotation(int index, Quaternion to)
	{
		// Over 0.25 s, the doll eases from its current rotation toward the target using t =
		// elapsed / 0.25, for example 0.5 at 0.125 s. The start point is the rotation updated on
		// each frame, and the last pass has t ≥ 1, which Quaternion.Lerp clamps, so the doll ends
		// on the target.
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.25f;
		while(diff <= interval)
		{
			diff = Time.timeSinceLevelLoad - starttime;
			dolls[index].LocalRotation = Quaternion.Lerp(dolls[index].LocalRotation, to, diff / interval);
			yield return null;
		}
	}

	//答え回転数と現在回転数が一致するなら正解
	private void AnswerCheck()
	{
		//正解だったら、箱のダミー人形を動かして、箱開けて、カギ置いて、ミニテーブルの人形じゅん。
		if(MyExtention.ListEqual(rotecounts, answers))
		{
			Session.SetBoolean("正解",true);
			// The dolls on the mini table are set to −90° and 90°.
			mocdolls[0].LocalRotation = Quaternion.Euler(0,-90,0);
			mocdolls[1].LocalRotation = Quaternion.Euler(0,90,0);
			//ボックスの蓋動かす
			Up3DObjEvent box_upobj = GetUpScreen.GetUpObjEvent("ミニテーブル","箱の扉");
			box_upobj.LocalRotation = Quaternion.Euler(80,0,0);
			//ロックかけて
            UpLockActive(true);
            AudioController.Play("St03_Keysherf-open");
            dollbox.AnimationPlay(0,"扉開く");
			ActiveChange(bgs[0],bgs[1]);
		}
	}
}
