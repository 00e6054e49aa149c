/*
 * Gives scene objects a shared set of properties for activation, parenting, name and transform
 * values, in two forms: a MonoBehaviour base that reads its own GameObject, and a serializable
 * plain class that wraps a GameObject assigned in the inspector. Both cache the GameObject and
 * Transform on first use and route every property through those caches. Each offers SetTransForm
 * overloads that fill in default scale and rotation and funnel into one four-argument version.
 */
using UnityEngine;


namespace GameExtention
{
    public abstract class BaseObject : MonoBehaviour, IBaseObject
    {
        protected GameObject _cachegameobj;
        protected Transform _cachetransform;

        #region property
        public GameObject CacheGameObject
        {
            get
            {
                // Filled on first access; Unity's overloaded null check also treats a destroyed
                // object as null.
                if (_cachegameobj == null)
                {
                    _cachegameobj = gameObject;
                }
                return _cachegameobj;
            }
        }

        public Transform CacheTransform
        {
            get
            {
                if (_cachetransform == null)
                {
                    _cachetransform = gameObject.transform;
                }
                return _cachetransform;
            }
        }

        public bool IsActive
        {
            // activeSelf reports this object's own flag, so it can read true while an inactive
            // parent keeps it hidden.
            get { return CacheGameObject.activeSelf; }
            set { CacheGameObject.SetActive(value); }
        }

        public Transform Parent
        {
            get { return CacheTransform.parent; }
            // Assigning Transform.parent keeps the world position, changing local values to
            // compensate.
            set { CacheTransform.parent = value; }
        }

        public Vector3 Position
        {
            get { return CacheTransform.position; }
            set { CacheTransform.position = value; }
        }

        public Vector3 LocalPosition
        {
            get { return CacheTransform.localPosition; }
            set { CacheTransform.localPosition = value; }
        }

        public Vector3 LocalScale
        {
            get { return CacheTransform.localScale; }
            set { CacheTransform.localScale = value; }
        }

        public Quaternion LocalRotation
        {
            get { return CacheTransform.localRotation; }
            set { CacheTransform.localRotation = value; }
        }

        public string Name
        {
            get { return CacheGameObject.name; }
            set { CacheGameObject.name = value; }
        }

        #endregion

        public virtual void SetTransForm(Transform parent, Vector3 localpos)
        {
            // Shorter overloads default scale to Vector3.one and rotation to Quaternion.identity;
            // e.g. SetTransForm(p, v, r) applies scale (1,1,1). They call the four-argument
            // version virtually, so overriding it changes all four.
            SetTransForm(parent, localpos, Vector3.one, Quaternion.identity);
        }
        public virtual void SetTransForm(Transform parent, Vector3 localpos, Vector3 scale)
        {
            SetTransForm(parent, localpos, scale, Quaternion.identity);
        }
        public virtual void SetTransForm(Transform parent, Vector3 localpos, Quaternion rotation)
        {
            SetTransForm(parent, localpos, Vector3.one, rotation);
        }
        public virtual void SetTransForm(Transform parent, Vector3 localpos, Vector3 scale, Quaternion rotation)
        {
            // Parent is set first so the local values that follow are measured in the new parent's
            // space, replacing the world-preserving adjustment the reparent made.
            Parent = parent;
            LocalPosition = localpos;
            LocalScale = scale;
            LocalRotation = rotation;
        }
    }

    /// <summary>
    /// Serializable so it can be stored as a field of a component, with the wrapped GameObject set
    /// in the inspector.
    /// </summary>
    [System.Serializable]
    public abstract class BaseNonMonoObject : IBaseObject
    {
        [SerializeField]
        protected GameObject _cachegameobj;
        protected Transform _cachetransform;

        #region property
        public GameObject CacheGameObject
        {
            get
            {
                // No lazy fill here: the result is whatever was serialized, and members below that
                // use it need it assigned.
                return _cachegameobj;
            }
        }

        public Transform CacheTransform
        {
            get
            {
                if (_cachetransform == null)
                {
                    // Cached from the serialized GameObject on first access; if _cachegameobj is
                    // later reassigned, this keeps the old object's transform.
                    _cachetransform = _cachegameobj.transform;
                }
                return _cachetransform;
            }
        }

        public bool IsActive
        {
            get { return CacheGameObject.activeSelf; }
            set { CacheGameObject.SetActive(value); }
        }

        public Transform Parent
        {
            get { return CacheTransform.parent; }
            set { CacheTransform.parent = value; }
        }

        public Vector3 Position
        {
            get { return CacheTransform.position; }
            set { CacheTransform.position = value; }
        }

        public Vector3 LocalPosition
        {
            get { return CacheTransform.localPosition; }
            set { CacheTransform.localPosition = value; }
        }

        public Vector3 LocalScale
        {
            get { return CacheTransform.localScale; }
            set { CacheTransform.localScale = value; }
        }

        public Quaternion LocalRotation
        {
            get { return CacheTransform.localRotation; }
            set { CacheTransform.localRotation = value; }
        }

        public string Name
        {
            get { return CacheGameObject.name; }
            set { CacheGameObject.name = value; }
        }

        #endregion

        public virtual void SetTransForm(Transform parent, Vector3 localpos)
        {
            SetTransForm(parent, localpos, Vector3.one, Quaternion.identity);
        }
        public virtual void SetTransForm(Transform parent, Vector3 localpos, Vector3 scale)
        {
            SetTransForm(parent, localpos, scale, Quaternion.identity);
        }
        public virtual void SetTransForm(Transform parent, Vector3 localpos, Quaternion rotation)
        {
            SetTransForm(parent, localpos, Vector3.one, rotation);
        }
        /// <summary>
        /// Same order as the MonoBehaviour version: parent, then local position, scale and
        /// rotation.
        /// </summary>
        public virtual void SetTransForm(Transform parent, Vector3 localpos, Vector3 scale, Quaternion rotation)
        {
            Parent = parent;
            LocalPosition = localpos;
            LocalScale = scale;
            LocalRotation = rotation;
        }
    }
}
