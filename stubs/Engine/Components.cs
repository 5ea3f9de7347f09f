// Stand-in for the Unity engine (UnityEngine): cameras, canvases, animators, particles, renderers,
// GUI, the Android bridge, and a small 2D physics query over box and circle colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (var go in EngineHost.SceneObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        var cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled) return cam;
                    }
                return null;
            }
        }

        public float aspect { get { return Screen.width / (float)Screen.height; } }
    }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        public void Play(string stateName) { }
    }

    public sealed class ParticleSystem : Component
    {
        public float duration = 1f;

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float duration { get { return system.duration; } }
        }

        public MainModule main { get { return new MainModule(this); } }

        public void Play() { }
        public void Stop() { }
    }

    public struct ParticleCollisionEvent
    {
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }

    public sealed class TrailRenderer : Renderer
    {
        public float time = 1f;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class RenderTexture : Texture
    {
        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            this.depth = depth;
        }
    }

    public enum TextAnchor
    {
        MiddleCenter = 4
    }

    /// <summary>Immediate-mode GUI: the values are kept, nothing is drawn.</summary>
    public class GUI
    {
        public static Color color = Color.white;
        public static int depth;
        public static void DrawTexture(Rect position, Texture image) { }
    }

    /// <summary>The Java side of a plug-in.</summary>
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
    }

    /// <summary>A Java object on the device; Call answers what the device stand-in says.</summary>
    public class AndroidJavaObject
    {
        public static Func<string, object[], object> Device = (method, args) => null;

        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            var answer = Device(className + "." + methodName, args);
            return answer is ReturnType ? (ReturnType)answer : default(ReturnType);
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Player";
            names[9] = "Opponent";
            names[10] = "Ground";
        }

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        internal Vector2 Center
        {
            get
            {
                var s = transform.lossyScale;
                var p = transform.position;
                return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            }
        }

        /// <summary>Half sizes of the axis-aligned box around the collider.</summary>
        internal virtual Vector2 Extents { get { return Vector2.zero; } }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 Extents
        {
            get
            {
                var s = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
            }
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }

        internal override Vector2 Extents { get { float r = WorldRadius; return new Vector2(r, r); } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    /// <summary>Queries over the active, enabled 2D colliders (axis-aligned, no rotation).</summary>
    public class Physics2D
    {
        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            foreach (var go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.components.OfType<Collider2D>())
                    if (c.enabled && !c.destroyed) yield return c;
            }
        }

        static bool OverlapsBox(Collider2D c, Vector2 center, Vector2 half)
        {
            var cc = c.Center;
            var circle = c as CircleCollider2D;
            if (circle != null)
            {
                float dx = Math.Max(Math.Abs(cc.x - center.x) - half.x, 0);
                float dy = Math.Max(Math.Abs(cc.y - center.y) - half.y, 0);
                return dx * dx + dy * dy <= circle.WorldRadius * circle.WorldRadius;
            }
            var e = c.Extents;
            return Math.Abs(cc.x - center.x) <= e.x + half.x && Math.Abs(cc.y - center.y) <= e.y + half.y;
        }

        static bool OverlapsCircle(Collider2D c, Vector2 center, float radius)
        {
            var cc = c.Center;
            var circle = c as CircleCollider2D;
            if (circle != null)
                return (cc - center).magnitude <= circle.WorldRadius + radius;
            var e = c.Extents;
            float dx = Math.Max(Math.Abs(center.x - cc.x) - e.x, 0);
            float dy = Math.Max(Math.Abs(center.y - cc.y) - e.y, 0);
            return dx * dx + dy * dy <= radius * radius;
        }

        /// <summary>Sweeps a box from origin along direction for distance (0: an overlap test).</summary>
        public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            var dir = direction.normalized;
            var center = origin + dir * (distance / 2);
            var half = new Vector2(size.x / 2 + Math.Abs(dir.x) * distance / 2, size.y / 2 + Math.Abs(dir.y) * distance / 2);
            return Fill(Colliders(layerMask).Where(c => OverlapsBox(c, center, half)), origin, results);
        }

        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            var dir = direction.normalized;
            int steps = Math.Max(1, (int)Math.Ceiling(distance / Math.Max(radius, 0.01f)));
            var hits = Colliders(layerMask).Where(c =>
            {
                for (int i = 0; i <= steps; i++)
                    if (OverlapsCircle(c, origin + dir * (distance * i / steps), radius)) return true;
                return false;
            });
            return Fill(hits, origin, results);
        }

        static int Fill(IEnumerable<Collider2D> hits, Vector2 origin, RaycastHit2D[] results)
        {
            int n = 0;
            foreach (var c in hits.OrderBy(c => (c.Center - origin).magnitude))
            {
                if (n >= results.Length) break;
                results[n++] = new RaycastHit2D { collider = c };
            }
            return n;
        }

        /// <summary>The nearest collider that the segment from origin meets.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var dir = direction.normalized;
            var best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            foreach (var c in Colliders(layerMask))
            {
                var center = c.Center;
                var e = c.Extents;
                float tMin = 0, tMax = distance;
                if (!Slab(origin.x, dir.x, center.x - e.x, center.x + e.x, ref tMin, ref tMax)) continue;
                if (!Slab(origin.y, dir.y, center.y - e.y, center.y + e.y, ref tMin, ref tMax)) continue;
                if (tMin < bestT)
                {
                    bestT = tMin;
                    best = new RaycastHit2D { collider = c };
                }
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
            tMin = Math.Max(tMin, t1);
            tMax = Math.Min(tMax, t2);
            return tMin <= tMax;
        }
    }
}
