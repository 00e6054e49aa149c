/*
 * Three touch entry points for another view. Each fires the shared callback under its fixed tag,
 * and a tag with no stored callback only produces a log line.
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
    public sealed class Bg04Method : BaseBgMethod
    {
        public void OnRefrigeratorTouch()
        {
            ExecutionEvent("冷蔵庫");
        }

        public void OnFreezerDoorSwitch()
        {
            ExecutionEvent("冷凍庫の扉の開閉");
        }

        public void OnFridgeDoorSwitch()
        {
            ExecutionEvent("冷蔵庫の扉の開閉");
        }
    }
}
