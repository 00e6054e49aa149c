/*
 * Six touch entry points for another view, each firing the shared callback stored under a fixed
 * tag. Tags are matched as exact strings, so a method and its SetEvent call must spell the tag the
 * same way.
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
    public sealed class Bg06Method : BaseBgMethod
    {
        public void OnClosetTouch()
        {
            ExecutionEvent("クローゼット");
        }
        
        public void OnClosetDoorTouch(){
            ExecutionEvent("クローゼットの扉");
        }

        public void OnClosetDrawerTouch(){
            ExecutionEvent("クローゼットの引き出し");
        }

        public void OnClosetDoor(){
            ExecutionEvent("クローゼットの扉の開閉");
        }

        public void OnClosetTopDrawerf(){
            ExecutionEvent("クローゼットの上段引き出し");
        }

        public void OnClosetBottomDrawer(){
            ExecutionEvent("クローゼットの下段引き出し");
        }
    }
}
