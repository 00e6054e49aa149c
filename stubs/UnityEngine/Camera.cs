// Stand-in for UnityEngine (Unity engine): Camera with an orthographic screen<->world mapping. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    // Every camera maps screen to world orthographically (also when `orthographic` is false: a documented
    // simplification; fieldOfView is only held). Screen size comes from Screen.width / Screen.height.
    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();
        public Camera() { all.Add(this); }

        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float depth;
        public int cullingMask = -1;

        static List<Camera> Live()
        {
            all.RemoveAll(c => (Object)c == null);
            return all.FindAll(c => c.enabled && c.gameObject.activeInHierarchy);
        }
        // The first enabled camera tagged "MainCamera" on an active object, or null.
        public static Camera main
        {
            get { foreach (Camera c in Live()) if (c.gameObject.tag == "MainCamera") return c; return null; }
        }
        public static Camera[] allCameras { get { return Live().ToArray(); } }
        public static int allCamerasCount { get { return Live().Count; } }

        float Unit { get { return 2f * orthographicSize / Screen.height; } } // world units per pixel

        public Vector3 ScreenToWorldPoint(Vector3 v)
        {
            Quaternion r = transform.rotation; float k = Unit;
            return transform.position + r * Vector3.right * ((v.x - Screen.width / 2f) * k)
                 + r * Vector3.up * ((v.y - Screen.height / 2f) * k) + r * Vector3.forward * v.z;
        }
        // Inverse of ScreenToWorldPoint; z is the distance along the camera's forward axis.
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Quaternion r = transform.rotation; Vector3 d = w - transform.position; float k = Unit;
            return new Vector3(Vector3.Dot(d, r * Vector3.right) / k + Screen.width / 2f,
                               Vector3.Dot(d, r * Vector3.up) / k + Screen.height / 2f,
                               Vector3.Dot(d, r * Vector3.forward));
        }
        public Ray ScreenPointToRay(Vector3 v)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(v.x, v.y, 0f)), transform.rotation * Vector3.forward);
        }
    }
}
