/*
 * Marks an object as a stage root. BgObjEvent.Init finds the nearest one by searching upward from
 * a part, and its object name becomes the part's ParentName through Name. The GameObject and
 * Transform are cached on first read and fetched again if the cached object was destroyed.
 */
using UnityEngine;
using GameExtention;

namespace EscapeSystem
{
    [AddComponentMenu("EscapeSystem/StageBackground")]
    public class StageBackground : MonoBehaviour
    {
        [HideInInspector]
        public bool parentcheck;

        GameObject _cachegameobject;
        Transform _cachetransform;

        public GameObject CacheGameObject
        {
            get
            {
                if (_cachegameobject == null)
                    _cachegameobject = gameObject;

                return _cachegameobject;
            }
        }

        public Transform CacheTransform
        {
            get
            {
                if (_cachetransform == null)
                    _cachetransform = transform;

                return _cachetransform;
            }
        }

        public string Name
        {
            get
            {
                return CacheTransform.name;
            }
        }
    }
}
