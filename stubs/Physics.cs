// A plain stand-in for the Unity engine, with no drawing: 2D physics with boxes, falling bodies and contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Impulse
    }

    // Mass 1
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;

        /// <summary>
        /// The mode is ignored and the force is added straight to velocity, which equals Unity's
        /// impulse only because the mass here is one.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity = (Vector3)velocity + force;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    // A box of size times the object's absolute scale around its position
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal Vector3 center => transform.position;

        internal Vector3 half => new Vector3(size.x * transform.lossyScale.x / 2f, size.y * transform.lossyScale.y / 2f);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct LayerMask
    {
        private int _mask;

        public static implicit operator int(LayerMask mask) => mask._mask;

        public static implicit operator LayerMask(int mask) => new LayerMask { _mask = mask };

        /// <summary>
        /// Only these two names are known: any other gives -1 here, as Unity gives for a name not
        /// set up, even where a project has defined it.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "Ground" ? 8 : layerName == "Default" ? 0 : -1;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Gravity is fixed and always points down the y axis, while Unity reads it from
        /// Physics2D.gravity, which can be changed.
        /// </summary>
        private const float Gravity = 9.81f;
        private const float Touch = 0.001f;
        internal static readonly HashSet<(BoxCollider2D, BoxCollider2D)> _contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>
        /// Only enabled box colliders are tested, triggers among them, and the first within the
        /// radius is returned; Unity also tests circles, polygons and other shapes.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (BoxCollider2D box in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float dx = Math.Max(Math.Abs(point.x - box.center.x) - box.half.x, 0f);
                float dy = Math.Max(Math.Abs(point.y - box.center.y) - box.half.y, 0f);
                if (dx * dx + dy * dy <= radius * radius)
                {
                    return box;
                }
            }
            return null;
        }

        private static BoxCollider2D[] Colliders()
        {
            return Engine.activeObjects.SelectMany(o => o._components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToArray();
        }

        private static bool HasBody(BoxCollider2D box) => box.GetComponent<Rigidbody2D>() != null;

        // Bodies fall and move, solid boxes without a body push them out; then contacts begin and end
        internal static void Step()
        {
            BoxCollider2D[] colliders = Colliders();
            foreach (Rigidbody2D body in Engine.activeObjects.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                body.velocity.y -= Gravity * body.gravityScale * Time.deltaTime;
                body.transform.position += (Vector3)body.velocity * Time.deltaTime;
                foreach (BoxCollider2D own in colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger))
                {
                    foreach (BoxCollider2D solid in colliders.Where(c => !c.isTrigger && !HasBody(c)))
                    {
                        PushOut(body, own, solid);
                    }
                }
            }

            HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    BoxCollider2D a = colliders[i];
                    BoxCollider2D b = colliders[j];
                    if (a.gameObject != b.gameObject && (HasBody(a) || HasBody(b))
                        && Math.Abs(a.center.x - b.center.x) <= a.half.x + b.half.x + Touch
                        && Math.Abs(a.center.y - b.center.y) <= a.half.y + b.half.y + Touch)
                    {
                        contacts.Add((a, b));
                    }
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in contacts.Where(c => !_contacts.Contains(c)).ToArray())
            {
                Message(a, b, "Enter");
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in _contacts.Where(c => !contacts.Contains(c)).ToArray())
            {
                Message(a, b, "Exit");
            }
            _contacts.Clear();
            _contacts.UnionWith(contacts);
        }

        private static void PushOut(Rigidbody2D body, BoxCollider2D own, BoxCollider2D solid)
        {
            Vector3 distance = own.center - solid.center;
            float overlapX = own.half.x + solid.half.x - Math.Abs(distance.x);
            float overlapY = own.half.y + solid.half.y - Math.Abs(distance.y);
            if (overlapX <= 0f || overlapY <= 0f)
            {
                return;
            }
            if (overlapX < overlapY)
            {
                float side = distance.x < 0f ? -1f : 1f;
                body.transform.position += new Vector3(side * overlapX, 0f);
                body.velocity.x = body.velocity.x * side < 0f ? 0f : body.velocity.x;
            }
            else
            {
                float side = distance.y < 0f ? -1f : 1f;
                body.transform.position += new Vector3(0f, side * overlapY);
                body.velocity.y = body.velocity.y * side < 0f ? 0f : body.velocity.y;
            }
        }

        // Triggers if either box is one, else a collision, to the scripts of both objects
        private static void Message(BoxCollider2D a, BoxCollider2D b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Engine.Tell(a.gameObject, "OnTrigger" + phase + "2D", b);
                Engine.Tell(b.gameObject, "OnTrigger" + phase + "2D", a);
            }
            else
            {
                Engine.Tell(a.gameObject, "OnCollision" + phase + "2D", new Collision2D { gameObject = b.gameObject });
                Engine.Tell(b.gameObject, "OnCollision" + phase + "2D", new Collision2D { gameObject = a.gameObject });
            }
        }
    }
}
