// Stand-in for the Unity engine: plain 2D physics with axis-aligned boxes, gravity, landing and triggers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal abstract Vector2 min { get; }
        internal abstract Vector2 max { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;
        internal override Vector2 min => (Vector2)transform.position + offset - size * 0.5f;
        internal override Vector2 max => (Vector2)transform.position + offset + size * 0.5f;
    }

    // Mass 1 and gravity scale 1.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() =>
            Engine.Objects.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Colliders().Where(c =>
            {
                float dx = Math.Max(0f, Math.Max(c.min.x - point.x, point.x - c.max.x));
                float dy = Math.Max(0f, Math.Max(c.min.y - point.y, point.y - c.max.y));
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();

        // Bodies fall and stop on the top of a solid collider below them; then triggers that have
        // started to overlap another collider, with a body on either side, tell both objects.
        internal static void Step()
        {
            var colliders = Colliders();
            foreach (var body in Engine.Objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                body.velocity.y -= 9.81f * Time.deltaTime;
                var move = body.velocity * Time.deltaTime;
                var box = body.GetComponent<Collider2D>();
                if (box != null && box.enabled && !box.isTrigger && move.y < 0f)
                {
                    float bottom = box.min.y;
                    foreach (var ground in colliders)
                        if (!ground.isTrigger && ground.gameObject != body.gameObject && ground.max.y <= bottom + 1e-4f
                            && ground.max.y > bottom + move.y && ground.min.x < box.max.x + move.x && ground.max.x > box.min.x + move.x)
                        {
                            move.y = ground.max.y - bottom;
                            body.velocity.y = 0f;
                        }
                }
                body.transform.position += (Vector3)move;
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    if ((a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>())
                        && a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y
                        && now.Add((a, b)) && !touching.Contains((a, b)))
                        entered.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in entered)
            {
                Engine.Tell(a.gameObject, "OnTriggerEnter2D", b);
                Engine.Tell(b.gameObject, "OnTriggerEnter2D", a);
            }
        }
    }
}
