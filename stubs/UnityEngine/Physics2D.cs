// Stand-in for the engine (see README.md): plain 2D bodies and box colliders. Nothing is simulated;
// bodies keep their values as state. Each fixed step, box overlaps where one side is a trigger and one
// side has a body send OnTriggerEnter2D / OnTriggerExit2D to both objects' scripts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    [System.Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezePosition = 3,
        FreezeAll = 7
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;
        public float gravityScale = 1f;
        public float mass = 1f;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void MovePosition(Vector2 target)
        {
            // Moves the transform at once; Unity's MovePosition takes effect in the next physics
            // step.
            position = target;
        }

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // Force mode changes nothing and Impulse changes velocity at once; Unity adds a Force
            // to the velocity over the next physics step instead of ignoring it.
            if (mode == ForceMode2D.Impulse && bodyType == RigidbodyType2D.Dynamic) velocity += force / mass;
        }

        public void AddTorque(float torque)
        {
            AddTorque(torque, ForceMode2D.Force);
        }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            // Impulse torque is divided by mass here; Unity divides it by the body's rotational
            // inertia, and applies a Force-mode torque during the next physics step rather than
            // ignoring it.
            if (mode == ForceMode2D.Impulse && bodyType == RigidbodyType2D.Dynamic) angularVelocity += torque / mass;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        /// <summary>The world box around the collider.</summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); }
        }

        public virtual bool OverlapPoint(Vector2 point)
        {
            return false;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        Vector3[] Corners()
        {
            Vector2 h = size * 0.5f;
            return new[]
            {
                transform.TransformPoint(offset + new Vector2(-h.x, -h.y)),
                transform.TransformPoint(offset + new Vector2(h.x, -h.y)),
                transform.TransformPoint(offset + new Vector2(h.x, h.y)),
                transform.TransformPoint(offset + new Vector2(-h.x, h.y)),
            };
        }

        public override Bounds bounds
        {
            get
            {
                Vector3[] c = Corners();
                float minX = c.Min(p => p.x), maxX = c.Max(p => p.x), minY = c.Min(p => p.y), maxY = c.Max(p => p.y);
                float z = transform.position.z;
                return new Bounds(new Vector3((minX + maxX) / 2f, (minY + maxY) / 2f, z), new Vector3(maxX - minX, maxY - minY, 0f));
            }
        }

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z)) - (Vector3)offset;
            return Mathf.Abs(local.x) <= size.x / 2f && Mathf.Abs(local.y) <= size.y / 2f;
        }
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>One fixed step of trigger messages (stand-in only; the frame loop calls it).</summary>
        internal static void Simulate()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Collider2D col && col.enabled) colliders.Add(col);
                }
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            Bounds[] boxes = colliders.Select(c => c.bounds).ToArray();
            Rigidbody2D[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && bodies[i] == bodies[j]) continue;
                    // Rotated boxes are compared by their axis-aligned bounds, so they can trigger
                    // while their actual shapes are apart; Unity tests the real box shapes.
                    if (Overlap(boxes[i], boxes[j])) now.Add(Key(a, b));
                }
            }
            foreach (var pair in touching.ToArray())
            {
                if (now.Contains(pair)) continue;
                touching.Remove(pair);
                Send(pair.Item1, pair.Item2, "OnTriggerExit2D");
                Send(pair.Item2, pair.Item1, "OnTriggerExit2D");
            }
            foreach (var pair in now)
            {
                if (!touching.Add(pair)) continue;
                Send(pair.Item1, pair.Item2, "OnTriggerEnter2D");
                Send(pair.Item2, pair.Item1, "OnTriggerEnter2D");
            }
        }

        static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b)
        {
            return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return Mathf.Abs(a.center.x - b.center.x) < a.extents.x + b.extents.x
                && Mathf.Abs(a.center.y - b.center.y) < a.extents.y + b.extents.y;
        }

        /// <summary>Sends the message to the scripts of the collider's object and of its body's object.</summary>
        static void Send(Collider2D receiver, Collider2D other, string message)
        {
            if (receiver.destroyed || !receiver.gameObject.activeInHierarchy) return;
            List<GameObject> targets = new List<GameObject> { receiver.gameObject };
            Rigidbody2D body = receiver.attachedRigidbody;
            if (body != null && body.gameObject != receiver.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !c.destroyed) Engine.SendMessage(mb, message, other);
                }
            }
        }
    }
}
