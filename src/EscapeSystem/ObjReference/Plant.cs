/*
 * Opens one of two plant close-up screens through the manager, Up or Pot, each by its own tag; it
 * keeps no state, so InitFlag is empty.
 */
using UnityEngine;

namespace EscapeSystem.ObjReference
{
    public class Plant : MonoBehaviour, ObjReferenceInterface.IReference
    {
        private BaseGameManager manager;
        public void Init(BaseGameManager _manager) { manager = _manager; }
        public void InitFlag()
        {

        }
        public void Up()
        {
            manager.OnUpScreen("観葉植物");
        }

        public void Pot()
        {
            manager.OnUpScreen("観葉植物の俯瞰");
        }
    }
}
