// Stand-in for the Unity engine: plain 2D physics (Rigidbody2D without gravity, box colliders, trigger messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        [NonSerialized] Vector2 force;
        [NonSerialized] float? turn;

        /// <summary>Degrees: the transform's z angle.</summary>
        public float rotation => transform.eulerAngles.z;
        public void MoveRotation(float angle) => turn = angle;
        public void AddForce(Vector2 force) => this.force += force;

        internal void Step(float dt)
        {
            if (turn is float a) transform.rotation = Quaternion.Euler(0, 0, a);
            turn = null;
            velocity += force / mass * dt;
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 Size => Vector2.zero;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static void Reset() => touching.Clear();

        /// <summary>Moves the bodies, then sends OnTriggerEnter2D / OnTriggerStay2D for overlapping world boxes (rotation ignored).</summary>
        internal static void Step()
        {
            foreach (var rb in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Rigidbody2D>()).ToList())
            {
                if (!rb.destroyed) rb.Step(Time.fixedDeltaTime);
            }
            var cols = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var boxes = cols.Select(Box).ToList();
            var now = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (a.go != b.go && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)
                        && Math.Abs(boxes[i].c.x - boxes[j].c.x) < boxes[i].e.x + boxes[j].e.x
                        && Math.Abs(boxes[i].c.y - boxes[j].c.y) < boxes[i].e.y + boxes[j].e.y)
                    {
                        now.Add((a, b));
                    }
                }
            }
            var was = touching;
            touching = new HashSet<(Collider2D, Collider2D)>(now);
            foreach (var (a, b) in now)
            {
                // Both messages are sent whether or not isTrigger is set, and no OnTriggerExit2D
                // goes out when a pair separates, unlike Unity, which sends collision messages for
                // non-trigger pairs and sends exit messages.
                string m = was.Contains((a, b)) || was.Contains((b, a)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(a, b, m);
                Send(b, a, m);
            }
        }

        static (Vector2 c, Vector2 e) Box(Collider2D c)
        {
            var s = c.transform.lossyScale;
            return ((Vector2)c.transform.position + new Vector2(c.offset.x * s.x, c.offset.y * s.y),
                new Vector2(c.Size.x * Math.Abs(s.x), c.Size.y * Math.Abs(s.y)) / 2);
        }

        static bool Alive(Collider2D c) => !c.destroyed && c.enabled && c.go.activeInHierarchy;

        static void Send(Collider2D self, Collider2D other, string message)
        {
            foreach (var b in self.go.comps.OfType<MonoBehaviour>().ToList())
            {
                if (Alive(self) && Alive(other) && !b.destroyed) Engine.Call(b, message, other);
            }
        }
    }
}
