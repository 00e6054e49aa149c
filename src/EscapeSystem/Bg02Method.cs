/*
 * Two touch entry points for another view, each firing the shared callback stored under its fixed
 * tag through ExecutionEvent.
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
    public sealed class Bg02Method : BaseBgMethod
    {
        public void OnPlantTouch()
        {
            ExecutionEvent("観葉植物");
        }

        public void OnPlantSoilTouch()
        {
            ExecutionEvent("観葉植物の俯瞰");
        }
    }
}
