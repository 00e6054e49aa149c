/*
 * Opens one of two table close-up screens through the manager, UpOver or UpUnder, each by its own
 * tag; it holds no flags, so InitFlag is empty.
 */
using UnityEngine;

namespace EscapeSystem.ObjReference
{
    public class Table : MonoBehaviour, ObjReferenceInterface.IReference
    {
        private BaseGameManager manager;
        public void Init(BaseGameManager _manager) { manager = _manager; }
        public void InitFlag()
        {
        }

        public void UpOver()
        {
            manager.OnUpScreen("テーブルの俯瞰");
        }

        public void UpUnder()
        {
            manager.OnUpScreen("テーブルの仰視");
        }
    }
}
