/*
 * Keeps a step counter for each pull cord and moves the pulled cord to the height for its new
 * step. DownCable reads the cord's counter index from the object's name and advances that counter,
 * wrapping around the heights list. It then passes all counters to the callback set by SetEvent
 * and starts ICableMove. ICableMove eases the cord's local y to the target over 0.25 seconds,
 * turns its collider back on and then runs the callback set by SetEndEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EscapeSystem;

/// <summary>
/// 電球にぶら下がっている紐用のクラス。
/// </summary>
public class ElectricLight : MonoBehaviour
{
    LightHeightCheck lightheight_delegate;
    [SerializeField]
    List<float> heights = new List<float>();
    /// <summary>
    /// One counter per cord, so the cord names must parse to 0, 1 or 2.
    /// </summary>
    List<int> pointcounts = new List<int>() { 0, 0, 0 };
    float tapcount;
    Action endevent;

    public delegate void LightHeightCheck(List<int> pointcounts);

    /// <summary>
    /// ひもを下げる処理。
    /// </summary>
    public void DownCable(Up3DObjEvent upobj)
    {
        // 三本を判定
        AudioController.Play("St09_Pulls");
        // The collider stays off while the cord moves, so it can't be pulled again until
        // ICableMove turns it back on.
        upobj.GetColl.enabled = false;
        int index = 0;
        // If the name doesn't parse, TryParse leaves index at 0 and the first cord's counter is
        // used.
        int.TryParse(upobj.ObjName, out index);
        int pointcount = pointcounts[index];
        // Advances with wraparound, for example with three heights the counter goes 0, 1, 2, 0.
        pointcount = pointcount < heights.Count - 1 ? pointcount + 1 : 0;
        pointcounts[index] = pointcount;

        if (lightheight_delegate != null)
            lightheight_delegate(pointcounts);

        StartCoroutine(ICableMove(upobj, heights[pointcount]));
    }

    public void MoveedCable()
    {
    }

    IEnumerator ICableMove(Up3DObjEvent upobj, float height)
    {
        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;
        float interval = 0.25f;

        while (diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            Vector3 temp = upobj.LocalPosition;
            // Lerps from the current y each frame, so the motion eases out and reaches the target
            // once diff passes the interval.
            float to = Mathf.Lerp(temp.y, height, diff / interval);
            temp.y = to;
            upobj.LocalPosition = temp;
            yield return null;
        }

        upobj.GetColl.enabled = true;

        if (endevent != null)
            endevent();
    }

    /// <summary>
    /// ひもの高さ判定する処理デリゲートの設定。
    /// </summary>
    public void SetEvent(LightHeightCheck callback)
    {
        lightheight_delegate = callback;
    }

    /// <summary>
    /// ひもの判定終了デリゲートの設定。
    /// </summary>
    public void SetEndEvent(Action callback)
    {
        endevent = callback;
    }
}
