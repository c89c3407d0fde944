// Stand-in for the Unity engine (not the engine): 2D colliders and bodies. Contacts are found and reported;
// bodies are not pushed apart and there is no gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector2 Size => default;
        long cachedStamp = -1;
        Vector2 cachedSize;
        Bounds cachedBox;

        /// <summary>The world box around the collider, its scale and rotation included.</summary>
        public Bounds bounds
        {
            get
            {
                long stamp = transform.stamp;
                Vector2 size = Size;
                if (stamp == cachedStamp && size.x == cachedSize.x && size.y == cachedSize.y)
                    return cachedBox;
                Vector3 scale = transform.lossyScale;
                float halfX = Math.Abs(size.x * scale.x) / 2, halfY = Math.Abs(size.y * scale.y) / 2;
                double r = transform.angle * Math.PI / 180;
                float c = (float)Math.Abs(Math.Cos(r)), s = (float)Math.Abs(Math.Sin(r));
                var box = new Bounds { center = transform.TransformPoint(Vector3.zero), extents = new Vector3(c * halfX + s * halfY, s * halfX + c * halfY, 0) };
                (cachedStamp, cachedSize) = (stamp, size);
                return cachedBox = box;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public Vector2 velocity;
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
        /// <summary>
        /// In this stub the body moves at once, unlike Unity, where MovePosition takes effect
        /// during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 target) => position = target;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        internal Collision2D(GameObject other) { gameObject = other; }
    }

    public static class Physics2D
    {
        const float Cell = 4f;
        internal static HashSet<(int, int)> contacts = new HashSet<(int, int)>();

        /// <summary>Reports every pair of colliders that starts to overlap, where at least one of the two objects
        /// has a Rigidbody2D: OnTriggerEnter2D when either is a trigger, else OnCollisionEnter2D. The colliders of bodies go into a grid of cells, where every collider looks for them.</summary>
        internal static void Step()
        {
            var bodyOwners = new HashSet<GameObject>();
            foreach (var body in World.bodies)
                if (!body.destroyed && body.gameObject.activeInHierarchy) bodyOwners.Add(body.owner);

            var live = new List<(Collider2D collider, Bounds box, bool body)>(World.colliders.Count);
            foreach (var c in World.colliders)
                if (!c.destroyed && c.isActiveAndEnabled) live.Add((c, c.bounds, bodyOwners.Contains(c.owner)));
            var grid = new Dictionary<(int, int), List<int>>();
            for (int i = 0; i < live.Count; i++)
            {
                if (!live[i].body) continue;
                var (x0, y0, x1, y1) = Cells(live[i].box);
                for (int x = x0; x <= x1; x++)
                    for (int y = y0; y <= y1; y++)
                    {
                        if (!grid.TryGetValue((x, y), out var list)) grid[(x, y)] = list = new List<int>();
                        list.Add(i);
                    }
            }

            var now = new HashSet<(int, int)>();
            var starting = new List<(Collider2D, Collider2D)>();
            for (int j = 0; j < live.Count; j++)
            {
                var (x0, y0, x1, y1) = Cells(live[j].box);
                for (int x = x0; x <= x1; x++)
                    for (int y = y0; y <= y1; y++)
                    {
                        if (!grid.TryGetValue((x, y), out var list)) continue;
                        foreach (int i in list)
                        {
                            // Pairs are tested by their axis-aligned bounds alone and with no
                            // layer filter, unlike Unity, which tests the rotated shapes and skips
                            // pairs that its layer collision matrix turns off.
                            if (i == j || (live[j].body && i > j) || !Overlap(live[i].box, live[j].box)) continue;
                            Collider2D a = live[i].collider, b = live[j].collider;
                            var key = (Math.Min(a.id, b.id), Math.Max(a.id, b.id));
                            if (now.Add(key) && !contacts.Contains(key)) starting.Add((a, b));
                        }
                    }
            }
            contacts = now;

            foreach (var (a, b) in starting)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a.owner, "OnTriggerEnter2D", b);
                    Send(b.owner, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a.owner, "OnCollisionEnter2D", new Collision2D(b.owner));
                    Send(b.owner, "OnCollisionEnter2D", new Collision2D(a.owner));
                }
            }
        }

        static void Send(GameObject target, string message, object argument)
        {
            foreach (var c in target.components.ToArray()) World.Call(c, message, argument);
        }

        static (int, int, int, int) Cells(Bounds b) =>
            ((int)Math.Floor(b.min.x / Cell), (int)Math.Floor(b.min.y / Cell), (int)Math.Floor(b.max.x / Cell), (int)Math.Floor(b.max.y / Cell));

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
    }
}
