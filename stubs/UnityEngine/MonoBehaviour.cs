// Stand-in for UnityEngine (Unity engine): Behaviour and MonoBehaviour (enabled state, coroutines). Not Unity's code.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get { return enabledField; }
            set { if (enabledField == value) return; enabledField = value; UnityHost.Refresh(this); }
        }
        public bool isActiveAndEnabled { get { return enabledField && Alive(go) && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (!Alive(this) || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + go.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            UnityHost.coroutines.Add(co);
            UnityHost.Advance(co);
            return co;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in UnityHost.coroutines.Where(c => c.owner == this && c.root == routine).ToList()) co.done = true;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
        public void StopAllCoroutines() { UnityHost.StopCoroutines(this); }
    }
}
