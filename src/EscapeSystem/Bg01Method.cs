/*
 * Touch entry points for one background view: each method fires the shared callback stored under a
 * fixed tag, so these strings must match the ones given to SetEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using EscapeSystem;
using FadeSystem;
using SaveDataSystem;
using ScreenSystem;
using StateSystem;

namespace EscapeSystem
{
    public sealed class Bg01Method : BaseBgMethod
    {
        public void OnSofaTouch()
        {
            ExecutionEvent("ソファ");
        }

        public void OnLeftCushion()
        {
            ExecutionEvent("左クッション");
        }

        public void OnRightCushion()
        {
            ExecutionEvent("右クッション");
        }

        public void OnMinitableTouch()
        {
            ExecutionEvent("ミニテーブル");
        }
    }
}
