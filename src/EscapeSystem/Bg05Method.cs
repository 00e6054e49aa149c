/*
 * A single touch entry point that fires the callback stored under its one tag.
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
    public sealed class Bg05Method : BaseBgMethod
    {
        public void OnEscapDoor()
        {
            ExecutionEvent("脱出ドア");
        }
    }
}
