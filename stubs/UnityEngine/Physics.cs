// Stand-in for the Unity engine (not Unity's code): 2D colliders, rigidbodies, layers, overlaps and trigger contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal abstract Physics2D.Shape Shape();

        /// <summary>A rectangle of the given half size on the object's axes around the offset point.</summary>
        internal Physics2D.Shape Box(float halfWidth, float halfHeight, float radius)
        {
            var rotation = transform.rotation;
            return new Physics2D.Shape
            {
                center = transform.TransformPoint(offset), u = rotation * Vector3.right, v = rotation * Vector3.up,
                halfWidth = halfWidth, halfHeight = halfHeight, radius = radius
            };
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Physics2D.Shape Shape()
        {
            var scale = transform.lossyScale;
            return Box(0, 0, radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y)));
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Physics2D.Shape Shape()
        {
            var scale = transform.lossyScale;
            return Box(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2, 0);
        }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public static class Physics2D
    {
        /// <summary>A rectangle (a circle when it has no size) on the axes u and v, grown by radius.</summary>
        internal struct Shape
        {
            public Vector2 center, u, v;
            public float halfWidth, halfHeight, radius;
        }

        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(int, int)> contacts = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignoredLayers.Add(pair);
            else ignoredLayers.Remove(pair);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            var circle = new Shape { center = point, radius = radius };
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Overlap(circle, c.Shape())).ToArray();
        }

        static IEnumerable<Collider2D> Colliders() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        /// <summary>Moves bodies by their velocity, then sends OnTriggerEnter2D to both sides of each new trigger contact.</summary>
        internal static void Simulate(float deltaTime)
        {
            // Bodies here move only by their velocity, with no gravity, drag or collision
            // response. In Unity, a dynamic Rigidbody2D also falls under gravity by default.
            foreach (var body in Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
                body.transform.position += (Vector3)(body.velocity * deltaTime);

            var colliders = Colliders().Select(c => (collider: c, shape: c.Shape())).ToList();
            var touching = new HashSet<(int, int)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i].collider, colliders[j].collider);
                    int layerA = a.gameObject.layer, layerB = b.gameObject.layer;
                    // Trigger pairs here need no Rigidbody2D on either side. Unity sends trigger
                    // messages only when at least one of the two objects has a Rigidbody2D.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)
                        || ignoredLayers.Contains((Math.Min(layerA, layerB), Math.Max(layerA, layerB)))
                        || !Overlap(colliders[i].shape, colliders[j].shape))
                        continue;
                    touching.Add((a.id, b.id));
                    if (!contacts.Contains((a.id, b.id)))
                        entered.Add((a, b));
                }
            contacts = touching;
            // Only OnTriggerEnter2D is sent, once for each new pair. Unlike Unity, this stub never
            // sends OnTriggerStay2D or OnTriggerExit2D.
            foreach (var (a, b) in entered)
            {
                Trigger(a, b);
                Trigger(b, a);
            }
        }

        static void Trigger(Collider2D self, Collider2D other)
        {
            foreach (var script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (self.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy)
                    Engine.Send(script, "OnTriggerEnter2D", other);
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.halfWidth == 0 && a.halfHeight == 0) return Distance(b, a.center) < a.radius + b.radius;
            if (b.halfWidth == 0 && b.halfHeight == 0) return Distance(a, b.center) < a.radius + b.radius;
            // Two rectangles: separated when some axis of either keeps their projections apart.
            foreach (var axis in new[] { a.u, a.v, b.u, b.v })
                if (Math.Abs(Vector2.Dot(b.center - a.center, axis)) > Reach(a, axis) + Reach(b, axis))
                    return false;
            return true;
        }

        static float Reach(Shape s, Vector2 axis) =>
            s.halfWidth * Math.Abs(Vector2.Dot(s.u, axis)) + s.halfHeight * Math.Abs(Vector2.Dot(s.v, axis));

        /// <summary>Distance from a point to the shape's rectangle.</summary>
        static float Distance(Shape s, Vector2 point)
        {
            var d = point - s.center;
            return new Vector2(Math.Max(Math.Abs(Vector2.Dot(d, s.u)) - s.halfWidth, 0), Math.Max(Math.Abs(Vector2.Dot(d, s.v)) - s.halfHeight, 0)).magnitude;
        }
    }
}
