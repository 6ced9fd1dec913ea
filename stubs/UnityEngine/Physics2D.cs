// Stand-in for the Unity engine's 2D physics (UnityEngine): box colliders, overlap circles and a falling body.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A box of the given size around its object; solid unless it is a trigger.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal bool Touches(Vector2 point, float radius)
        {
            Vector3 c = transform.position;
            float dx = point.x - Math.Clamp(point.x, c.x - size.x / 2, c.x + size.x / 2);
            float dy = point.y - Math.Clamp(point.y, c.y - size.y / 2, c.y + size.y / 2);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public static class Physics2D
    {
        /// <summary>The active colliders on the mask's layers that the circle touches.</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Engine.Objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                .Select(o => o.GetComponent<Collider2D>())
                .Where(c => c != null && c.Touches(point, radius))
                .ToArray();
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;

        /// <summary>Gravity, then the move; a fall stops on top of a solid collider.</summary>
        internal void Step(float deltaTime)
        {
            velocity.y += -9.81f * gravityScale * deltaTime;
            var own = GetComponent<Collider2D>();
            Vector2 half = own != null ? own.size * 0.5f : new Vector2(0, 0);
            Vector3 from = transform.position;
            Vector3 to = from + (Vector3)(velocity * deltaTime);
            if (velocity.y <= 0)
            {
                foreach (var o in Engine.Objects.Where(o => o != gameObject && o.activeInHierarchy))
                {
                    var c = o.GetComponent<Collider2D>();
                    if (c == null || c.isTrigger) continue;
                    Vector3 p = c.transform.position;
                    float top = p.y + c.size.y / 2;
                    bool across = Math.Abs(to.x - p.x) < half.x + c.size.x / 2;
                    if (across && from.y - half.y >= top - 0.001f && to.y - half.y <= top)
                    {
                        to.y = top + half.y;
                        velocity.y = 0;
                    }
                }
            }
            transform.position = to;
        }
    }
}
