/*
 * Once given the game manager by Init, opens the mini table's close-up view; it keeps no flags, so
 * InitFlag is empty.
 */
using UnityEngine;

namespace EscapeSystem.ObjReference
{
    public class MiniTable : MonoBehaviour, ObjReferenceInterface.IReference
    {
        private BaseGameManager manager;
        public void Init(BaseGameManager _manager) { manager = _manager; }
        public void InitFlag()
        {
        }

        public void Up()
        {
            manager.OnUpScreen("ミニテーブル");
        }
    }
}
