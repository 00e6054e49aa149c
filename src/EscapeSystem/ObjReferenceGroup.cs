/*
 * Creates one component per room object on this GameObject, exposes each through a property and
 * hands them all the game manager. InitFlag then resets every object's open state in one pass.
 * Init must be called once before the properties or InitFlag are used.
 */
using System.Linq;
using UnityEngine;

namespace EscapeSystem
{
    public class ObjReferenceGroup : MonoBehaviour
    {
        public ObjReference.Sofa GetSofa { get; private set; }
        public ObjReference.MiniTable GetMiniTable { get; private set; }
        public ObjReference.Plant GetPlant { get; private set; }
        public ObjReference.Kitchen GetKitchen { get; private set; }
        public ObjReference.EscapeDoor GetEscapeDoor { get; private set; }
        public ObjReference.Refrigerator GetFridge { get; private set; }
        public ObjReference.Closet GetCloset { get; private set; }
        public ObjReference.Clock GetClock { get; private set; }
        public ObjReference.Table GetTable { get; private set; }
        public ObjReference.TrashBox GetTrashBox { get; private set; }

        private BaseGameManager manager;

        public void Init(BaseGameManager _manager)
        {
            manager = _manager;
            // All components must be added before the Init pass below, since that pass finds them
            // through GetComponents; calling Init again would add a second set.
            GetSofa = gameObject.AddComponent<ObjReference.Sofa>();
            GetMiniTable = gameObject.AddComponent<ObjReference.MiniTable>();
            GetPlant = gameObject.AddComponent<ObjReference.Plant>();
            GetKitchen = gameObject.AddComponent<ObjReference.Kitchen>();
            GetEscapeDoor = gameObject.AddComponent<ObjReference.EscapeDoor>();
            GetFridge = gameObject.AddComponent<ObjReference.Refrigerator>();
            GetCloset = gameObject.AddComponent<ObjReference.Closet>();
            GetClock = gameObject.AddComponent<ObjReference.Clock>();
            GetTable = gameObject.AddComponent<ObjReference.Table>();
            GetTrashBox = gameObject.AddComponent<ObjReference.TrashBox>();

            // Collects every IReference on this GameObject, including any added elsewhere, so each
            // one receives the manager.
            gameObject.GetComponents<ObjReferenceInterface.IReference>().ToList().ForEach(ireference => ireference.Init(manager));
        }

        public void InitFlag()
        {
            gameObject.GetComponents<ObjReferenceInterface.IReference>().ToList().ForEach(ireference => ireference.InitFlag());
        }
    }
}
