// Stand-in for Unity's engine: vectors and a plain 2D physics (gravity, landing on top of solid colliders,
// trigger entries, rays), only as far as the game's scripts and the example host use them. It is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 down => new Vector2(0, -1);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Bounds
    {
        public Vector3 center, extents;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x * PlayerLoop.step, velocity.y + force.y * PlayerLoop.step);

        /// <summary>
        /// Moves the body at once, whereas Unity applies MovePosition during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) => this.position = position;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// Every collider here, capsules included, is an axis-aligned box of its size, unlike
        /// Unity's real shapes.
        /// </summary>
        public Bounds bounds => new Bounds { center = transform.position, extents = new Vector3(size.x / 2, size.y / 2, 0) };
    }

    public class BoxCollider2D : Collider2D { }

    public class CapsuleCollider2D : Collider2D { }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() =>
            SceneManager.objects.Where(o => o.live).SelectMany(o => o.GetComponents<Collider2D>()).ToList();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            var nearest = float.MaxValue;
            foreach (var collider in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                var b = collider.bounds;
                float near = 0, far = distance;
                if (Slab(origin.x, direction.x, b.center.x, b.extents.x, ref near, ref far)
                    && Slab(origin.y, direction.y, b.center.y, b.extents.y, ref near, ref far) && near < nearest)
                {
                    nearest = near;
                    hit.collider = collider;
                }
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float center, float extent, ref float near, ref float far)
        {
            if (direction == 0) return Math.Abs(origin - center) <= extent;
            float t1 = (center - extent - origin) / direction, t2 = (center + extent - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        internal static void Simulate(float dt)
        {
            var colliders = Colliders();
            foreach (var body in SceneManager.objects.Where(o => o.live).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                body.velocity.y -= 9.81f * body.gravityScale * dt;
                Vector2 from = body.position, to = new Vector2(from.x + body.velocity.x * dt, from.y + body.velocity.y * dt);
                var own = body.GetComponent<Collider2D>();
                // A body here only lands on the top of a solid collider while falling. There are
                // no side hits and no layer collision matrix, unlike Unity's full collision
                // response.
                if (own != null && !own.isTrigger && body.velocity.y < 0)
                {
                    var half = own.bounds.extents;
                    foreach (var floor in colliders.Where(c => !c.isTrigger && c.gameObject != body.gameObject))
                    {
                        var f = floor.bounds;
                        var top = f.center.y + f.extents.y;
                        if (from.y - half.y >= top - 0.01f && to.y - half.y <= top && Math.Abs(to.x - f.center.x) <= half.x + f.extents.x)
                        {
                            to.y = top + half.y;
                            body.velocity.y = 0;
                        }
                    }
                }
                body.position = to;
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (var i = 0; i < colliders.Count; i++)
                for (var j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // A trigger entry here needs no Rigidbody2D on either object, whereas Unity
                    // needs at least one. OnTriggerStay2D and OnTriggerExit2D are never sent.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(a.bounds, b.bounds)) continue;
                    if (!touching.Contains((a, b)))
                    {
                        foreach (var behaviour in a.gameObject.GetComponents<MonoBehaviour>()) PlayerLoop.Send(behaviour, "OnTriggerEnter2D", b);
                        foreach (var behaviour in b.gameObject.GetComponents<MonoBehaviour>()) PlayerLoop.Send(behaviour, "OnTriggerEnter2D", a);
                    }
                    if (Overlap(a.bounds, b.bounds)) now.Add((a, b));
                }
            touching = now;
        }

        static bool Overlap(Bounds a, Bounds b) =>
            Math.Abs(a.center.x - b.center.x) <= a.extents.x + b.extents.x && Math.Abs(a.center.y - b.center.y) <= a.extents.y + b.extents.y;
    }
}
