/*
 * Declares what an object wrapper exposes: its cached GameObject and Transform, settable active
 * state, parent, position, local pose and name, and SetTransForm, which takes parent and local
 * pose in one call.
 */
using UnityEngine;

namespace GameExtention
{
    /// <summary>
    /// The cached-GameObject surface shared by BaseObject and BaseNonMonoObject.
    /// </summary>
    public interface IBaseObject
    {
        GameObject CacheGameObject { get; }
        Transform CacheTransform { get; }
        bool IsActive { get; set; }
        Transform Parent { get; set; }
        Vector3 Position { get; set; }
        Vector3 LocalPosition { get; set; }
        Vector3 LocalScale { get; set; }
        Quaternion LocalRotation { get; set; }
        string Name { get; set; }

        void SetTransForm(Transform parent, Vector3 localpos, Vector3 scale, Quaternion rotation);
    }
}
