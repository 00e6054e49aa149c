// Stand-in for UnityEngine (Unity engine): GameObject (components, active state, lookups, SendMessage, Find). Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal SceneRec sceneRec;
        readonly Transform tr;
        internal bool activeSelfField = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tr = new Transform();
            tr.go = this;
            comps.Add(tr);
            sceneRec = UnityHost.TargetScene;
            UnityHost.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// A plain field that takes any string, unlike Unity, which throws when the tag is not
        /// defined in the tag manager (CompareTag here is also just a string comparison).
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is accepted here, unlike Unity, which accepts only layers 0 to 31 and logs an
        /// error otherwise.
        /// </summary>
        public int layer;
        public Scene scene { get { return new Scene(tr.root.gameObject.sceneRec); } }
        public bool CompareTag(string tag) { return this.tag == tag; }

        public bool activeSelf { get { return activeSelfField; } internal set { activeSelfField = value; } }
        public bool activeInHierarchy { get { return activeSelfField && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            UnityHost.RefreshTree(this);
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            UnityHost.components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return tr;
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
            var c = AddRaw(componentType);
            UnityHost.InitComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (!c.destroyed && c is T) return (T)(object)c;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return comps.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var res = new List<T>();
            CollectDown(this, includeInactive, res, true);
            return res.Count > 0 ? res[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var res = new List<T>();
            CollectDown(this, includeInactive, res, false);
            return res.ToArray();
        }
        static void CollectDown<T>(GameObject g, bool includeInactive, List<T> res, bool firstOnly)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (var c in g.comps)
                if (!c.destroyed && c is T) { res.Add((T)(object)c); if (firstOnly) return; }
            foreach (var ch in g.tr.children)
            {
                if (ch.destroyed) continue;
                CollectDown(ch.gameObject, includeInactive, res, firstOnly);
                if (firstOnly && res.Count > 0) return;
            }
        }
        public T GetComponentInParent<T>()
        {
            var r = GetComponentsInParent<T>(false);
            return r.Length > 0 ? r[0] : default(T);
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var res = new List<T>();
            for (var t = tr; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject.comps) if (!c.destroyed && c is T) res.Add((T)(object)c);
            return res.ToArray();
        }

        /// <summary>Calls the method named on every MonoBehaviour of this object (any visibility, 0 or 1 parameter).</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            if (activeInHierarchy)
                foreach (var mb in comps.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.destroyed) continue;
                    var m = Messages.FindAny(mb.GetType(), methodName, value != null);
                    if (m == null) continue;
                    found = true;
                    var ps = m.GetParameters();
                    object arg = value;
                    if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
                    Messages.Invoke(mb, m, ps.Length == 0 ? null : new[] { arg });
                }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>Finds an active object by name or by a path such as "Parent/Child" ("/Root/Child" for a root).</summary>
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var g in UnityHost.objects.ToArray())
            {
                if (g.destroyed || g.name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
                var t = g.tr;
                int i = parts.Length - 1;
                while (i > 0 && t.parent != null && t.parent.name == parts[i - 1]) { t = t.parent; i--; }
                if (i == 0 && (!rooted || t.parent == null)) return g;
            }
            return null;
        }
    }
}
