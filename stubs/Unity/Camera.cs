// Stand-in for the Unity engine (UnityEngine): an orthographic Camera looking down the z axis,
// 2D box colliders with Physics2D.OverlapPointAll, and a 3D Physics.Raycast that never hits. Plain
// replacement that lets the game's scripts run without Unity; it renders nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();

        public float orthographicSize = 5f;

        // The Camera of the first active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in all)
                {
                    if (!c.destroyed && c.enabled && !c.gameObject.isPrefab && c.CompareTag("MainCamera") && c.gameObject.activeInHierarchy)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public static Camera current
        {
            get { return main; }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        private float UnitsPerPixel
        {
            get { return 2f * orthographicSize / Screen.height; }
        }

        // world = camera position + (screen - screen centre) * (2 * orthographicSize / Screen.height);
        // the z of the result is the camera's z plus the z given.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
                cam.y + (position.y - Screen.height / 2f) * UnitsPerPixel, cam.z + position.z);
        }

        // The inverse of ScreenToWorldPoint; the z of the result is the world z minus the camera's z.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3((position.x - cam.x) / UnitsPerPixel + Screen.width / 2f,
                (position.y - cam.y) / UnitsPerPixel + Screen.height / 2f, position.z - cam.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(position), new Vector3(0f, 0f, 1f));
        }

        internal override void Attached()
        {
            all.Add(this);
        }

        internal override void Detached()
        {
            all.Remove(this);
        }
    }

    public class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();

        internal virtual bool Contains(Vector2 point)
        {
            return false;
        }

        internal override void Attached()
        {
            all.Add(this);
        }

        internal override void Detached()
        {
            all.Remove(this);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset = Vector2.zero;

        // The box is centred on transform.position + offset, both offset and size scaled by the
        // object's lossy scale; edges count as inside.
        internal override bool Contains(Vector2 point)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 centre = transform.position + Vector3.Scale(offset, scale);
            float halfWidth = System.Math.Abs(size.x * scale.x) / 2f;
            float halfHeight = System.Math.Abs(size.y * scale.y) / 2f;
            return point.x >= centre.x - halfWidth && point.x <= centre.x + halfWidth
                && point.y >= centre.y - halfHeight && point.y <= centre.y + halfHeight;
        }
    }

    public static class Physics2D
    {
        // Every enabled collider of an active, non-prefab object containing the point; the most
        // recently made collider first.
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            List<Collider2D> hits = new List<Collider2D>();
            for (int i = Collider2D.all.Count - 1; i >= 0; i--)
            {
                Collider2D c = Collider2D.all[i];
                if (!c.destroyed && c.enabled && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy && c.Contains(point))
                {
                    hits.Add(c);
                }
            }
            return hits.ToArray();
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    // There are no 3D colliders in the stand-in: nothing is ever hit.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }
}
