/*
 * Opens one of two trash box close-up screens through the manager, Up or UpOver, each by its own
 * tag; it holds no state, so InitFlag is empty.
 */
using UnityEngine;

namespace EscapeSystem.ObjReference
{
    public class TrashBox : MonoBehaviour, ObjReferenceInterface.IReference
    {
        private BaseGameManager manager;
        public void Init(BaseGameManager _manager) { manager = _manager; }
        public void InitFlag()
        {
        }
        public void Up()
        {
            manager.OnUpScreen("ゴミ箱");
        }

        public void UpOver()
        {
            manager.OnUpScreen("ゴミ箱の俯瞰");
        }
    }
}
