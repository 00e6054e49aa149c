/*
 * Touch entry points for a view with many touchable parts, one method per part. Each passes a
 * fixed tag to ExecutionEvent, which runs the callback stored under it or only logs the tag when
 * none exists.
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
    public sealed class Bg03Method : BaseBgMethod
    {
        public void OnKitcheLeftTouch()
        {
            ExecutionEvent("キッチン左");
        }
        
        public void OnKitcheCenterTouch(){
            ExecutionEvent("キッチン中央");
        }

        public void OnKitcheRightTouch(){
            ExecutionEvent("キッチン右");
        }

        public void OnKitcheTopTouch(){
            ExecutionEvent("キッチン上");
        }

        /// <summary>
        /// Tags from here on put an underscore between the area and the part, and a callback must
        /// be stored with exactly this spelling.
        /// </summary>
        public void OnKitchenBottomLeftDoor(){
            ExecutionEvent("キッチン_下左の扉");
        }

        public void OnKitchenTopDrawer(){
            ExecutionEvent("キッチン_上段引き出し");
        }

        public void OnKitchenMiddleDrawer(){
            ExecutionEvent("キッチン_中段引き出し");
        }

        public void OnKitchenBottomDrawer(){
            ExecutionEvent("キッチン_下段引き出し");
        }

        public void OnKitchenBottomRightDoor(){
            ExecutionEvent("キッチン_下右の扉");
        }

        public void OnKitchenTopLeftDoor(){
            ExecutionEvent("キッチン_上左の扉");
        }

        public void OnKitchenTopRightDoor(){
            ExecutionEvent("キッチン_上右の扉");
        }
    }
}
