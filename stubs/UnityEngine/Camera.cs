// Stand-in for UnityEngine's Camera: orthographic, 1080 x 1920 pixels, looking down +z from transform.position (its
// rotation is ignored). Camera.main is the first enabled camera on an active object tagged MainCamera.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();

        public float orthographicSize = 5f;
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub, while Unity's pixelWidth and pixelHeight follow the
        /// screen or render target size, and aspect changes with them.
        /// </summary>
        public int pixelWidth => 1080;
        public int pixelHeight => 1920;
        public float aspect => (float)pixelWidth / pixelHeight;

        public Camera() { all.Add(this); }

        public static Camera main
        {
            get
            {
                all.RemoveAll(c => !c);
                return all.Find(c => c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera"));
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = 2 * orthographicSize;
            return new Vector3((p.x - c.x) / (h * aspect) + 0.5f, (p.y - c.y) / h + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            float h = 2 * orthographicSize;
            return new Vector3(c.x + (v.x - 0.5f) * h * aspect, c.y + (v.y - 0.5f) * h, c.z + v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);

        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
    }
}
