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
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        var camera = go.GetComponent<Camera>();
                        if (camera != null && camera.enabled)
                        {
                            return camera;
                        }
                    }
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

        /// <summary>
        /// This stub ignores the call. In Unity, Play switches the animator to the named state.
        /// </summary>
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

        /// <summary>
        /// Play and Stop do nothing in this stub, unlike Unity, where they start and stop emitting
        /// particles.
        /// </summary>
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
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class RenderTexture : Texture
    {
        public int depth;

        /// <summary>
        /// Width and height are ignored and not stored, unlike Unity's RenderTexture, which keeps
        /// them.
        /// </summary>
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
        public static Func<string, object[], object> Device = (method, arguments) => null;

        readonly string className;

        public AndroidJavaObject(string className, params object[] arguments) { this.className = className; }

        public ReturnType Call<ReturnType>(string methodName, params object[] arguments)
        {
            var answer = Device(className + "." + methodName, arguments);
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

        /// <summary>
        /// The layer names are fixed in this stub. Unity reads them from the project's settings. As
        /// in Unity, an unknown name gives -1.
        /// </summary>
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal Vector2 Center
        {
            get
            {
                var scale = transform.lossyScale;
                var position = transform.position;
                return new Vector2(position.x + offset.x * scale.x, position.y + offset.y * scale.y);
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
                var scale = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
            }
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                var scale = transform.lossyScale;
                return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            }
        }

        internal override Vector2 Extents
        {
            get
            {
                float worldRadius = WorldRadius;
                return new Vector2(worldRadius, worldRadius);
            }
        }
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
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (var collider in go.components.OfType<Collider2D>())
                {
                    if (collider.enabled && !collider.destroyed)
                    {
                        yield return collider;
                    }
                }
            }
        }

        static bool OverlapsBox(Collider2D collider, Vector2 center, Vector2 half)
        {
            var colliderCenter = collider.Center;
            var circle = collider as CircleCollider2D;
            if (circle != null)
            {
                float dx = Math.Max(Math.Abs(colliderCenter.x - center.x) - half.x, 0);
                float dy = Math.Max(Math.Abs(colliderCenter.y - center.y) - half.y, 0);
                return dx * dx + dy * dy <= circle.WorldRadius * circle.WorldRadius;
            }
            var extents = collider.Extents;
            return Math.Abs(colliderCenter.x - center.x) <= extents.x + half.x && Math.Abs(colliderCenter.y - center.y) <= extents.y + half.y;
        }

        static bool OverlapsCircle(Collider2D collider, Vector2 center, float radius)
        {
            var colliderCenter = collider.Center;
            var circle = collider as CircleCollider2D;
            if (circle != null)
            {
                return (colliderCenter - center).magnitude <= circle.WorldRadius + radius;
            }
            var extents = collider.Extents;
            float dx = Math.Max(Math.Abs(center.x - colliderCenter.x) - extents.x, 0);
            float dy = Math.Max(Math.Abs(center.y - colliderCenter.y) - extents.y, 0);
            return dx * dx + dy * dy <= radius * radius;
        }

        /// <summary>Sweeps a box from origin along direction for distance (0: an overlap test).</summary>
        public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            // The angle argument is ignored, so the box is never rotated. Unity rotates the box by
            // angle.
            var unitDirection = direction.normalized;
            var center = origin + unitDirection * (distance / 2);
            var half = new Vector2(size.x / 2 + Math.Abs(unitDirection.x) * distance / 2, size.y / 2 + Math.Abs(unitDirection.y) * distance / 2);
            return Fill(Colliders(layerMask).Where(collider => OverlapsBox(collider, center, half)), origin, results);
        }

        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            var unitDirection = direction.normalized;
            // The sweep is tested at evenly spaced circles along the path, not continuously as in
            // Unity, so a collider thinner than the gap between two test points can be missed.
            int steps = Math.Max(1, (int)Math.Ceiling(distance / Math.Max(radius, 0.01f)));
            var hits = Colliders(layerMask).Where(collider =>
            {
                for (int i = 0; i <= steps; i++)
                {
                    if (OverlapsCircle(collider, origin + unitDirection * (distance * i / steps), radius))
                    {
                        return true;
                    }
                }
                return false;
            });
            return Fill(hits, origin, results);
        }

        static int Fill(IEnumerable<Collider2D> hits, Vector2 origin, RaycastHit2D[] results)
        {
            int count = 0;
            foreach (var collider in hits.OrderBy(hit => (hit.Center - origin).magnitude))
            {
                if (count >= results.Length)
                {
                    break;
                }
                results[count++] = new RaycastHit2D { collider = collider };
            }
            return count;
        }

        /// <summary>The nearest collider that the segment from origin meets.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var unitDirection = direction.normalized;
            var best = new RaycastHit2D();
            float bestDistance = float.PositiveInfinity;
            foreach (var collider in Colliders(layerMask))
            {
                var center = collider.Center;
                // A circle collider is tested here as its square bounding box. Unity's ray hits
                // the circle's actual outline, so near a corner this stub can report a hit that
                // Unity would not.
                var extents = collider.Extents;
                float entryDistance = 0, exitDistance = distance;
                if (!Slab(origin.x, unitDirection.x, center.x - extents.x, center.x + extents.x, ref entryDistance, ref exitDistance))
                {
                    continue;
                }
                if (!Slab(origin.y, unitDirection.y, center.y - extents.y, center.y + extents.y, ref entryDistance, ref exitDistance))
                {
                    continue;
                }
                if (entryDistance < bestDistance)
                {
                    bestDistance = entryDistance;
                    best = new RaycastHit2D { collider = collider };
                }
            }
            return best;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float entryDistance, ref float exitDistance)
        {
            if (Math.Abs(direction) < 1e-8f)
            {
                return origin >= min && origin <= max;
            }
            float near = (min - origin) / direction, far = (max - origin) / direction;
            if (near > far)
            {
                var swap = near;
                near = far;
                far = swap;
            }
            entryDistance = Math.Max(entryDistance, near);
            exitDistance = Math.Min(exitDistance, far);
            return entryDistance <= exitDistance;
        }
    }
}
