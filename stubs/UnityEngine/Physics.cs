// Stand-in for Unity's 2D physics: box and circle colliders found by overlap queries per layer,
// and rigidbodies that fall under gravity, come to rest on a solid collider below them and slow
// there by ground friction.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int bits) => new LayerMask { value = bits };
        /// <summary>The project's own layers are numbered as they are first named.</summary>
        public static int NameToLayer(string layerName)
        {
            // An unknown name is added here as a new layer, whereas Unity's NameToLayer returns -1
            // for a name with no layer.
            if (!names.Contains(layerName)) names.Add(layerName);
            return names.IndexOf(layerName);
        }
        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
    }

    public enum ForceMode2D { Force, Impulse }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal Vector2 Center => (Vector2)transform.position + offset;
        internal abstract Vector2 Half { get; }
        internal abstract bool Touches(Vector2 point, float radius);
        internal bool TouchesBox(Vector2 center, Vector2 half)
        {
            var d = Center - center;
            return Mathf.Abs(d.x) <= half.x + Half.x && Mathf.Abs(d.y) <= half.y + Half.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Half => size / 2;
        internal override bool Touches(Vector2 p, float radius)
        {
            var c = Center;
            var closest = new Vector2(Mathf.Clamp(p.x, c.x - Half.x, c.x + Half.x), Mathf.Clamp(p.y, c.y - Half.y, c.y + Half.y));
            return Vector2.Distance(closest, p) <= radius;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Half => new Vector2(radius, radius);
        internal override bool Touches(Vector2 p, float r) => Vector2.Distance(Center, p) <= radius + r;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        Vector2 force;

        public void AddForce(Vector2 amount, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += amount / mass;
            else force += amount;
        }

        internal void Step(float dt)
        {
            velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
            if (velocity.y > 0) return;
            var own = GetComponent<Collider2D>();
            float bottom = own != null ? own.Center.y - own.Half.y : transform.position.y;
            foreach (var ground in Physics2D.Colliders())
            {
                if (ground.isTrigger || ground.GetComponent<Rigidbody2D>() != null) continue;
                var c = ground.Center;
                float top = c.y + ground.Half.y;
                bool above = Mathf.Abs(transform.position.x - c.x) <= ground.Half.x;
                if (above && bottom <= top && bottom >= top + velocity.y * dt - 0.1f)
                {
                    transform.position += new Vector3(0, top - bottom, 0);
                    velocity.y = 0;
                    // Ground friction (the default material's 0.4) slows a resting body to a stop.
                    float slow = 0.4f * Mathf.Abs(Physics2D.gravity.y * gravityScale) * dt;
                    velocity.x = Mathf.Abs(velocity.x) <= slow ? 0 : velocity.x - slow * System.Math.Sign(velocity.x);
                    return;
                }
            }
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        internal static IEnumerable<Collider2D> Colliders() =>
            PlayerLoop.all.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled);
        static IEnumerable<Collider2D> OnLayers(int mask) => Colliders().Where(c => (mask & 1 << c.gameObject.layer) != 0);

        /// <summary>
        /// The default mask of -1 covers every layer, whereas Unity's default mask leaves out the
        /// Ignore Raycast layer.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) =>
            OnLayers(layerMask).FirstOrDefault(c => c.Touches(point, radius));
        /// <summary>
        /// The angle is ignored, and circle colliders are tested as squares with sides of twice
        /// their radius, whereas Unity rotates the box and tests the true circle.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = -1) =>
            OnLayers(layerMask).Where(c => c.TouchesBox(point, size / 2)).ToArray();
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = -1) =>
            OverlapBoxAll(point, size, angle, layerMask).FirstOrDefault();

        internal static void Simulate(float dt)
        {
            foreach (var go in PlayerLoop.all.ToArray())
                if (go.activeInHierarchy && go.GetComponent<Rigidbody2D>() is Rigidbody2D body) body.Step(dt);
        }
    }
}
