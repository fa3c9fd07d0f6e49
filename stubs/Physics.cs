// Stand-in for the Unity engine's 2D physics (UnityEngine): colliders as convex outlines, trigger
// events by separating axes, raycasts, and bodies that move by their velocity. No solid collisions.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => System.Array.IndexOf(Engine.Layers, layerName);
    }

    public abstract class Collider2D : Behaviour
    {
        internal abstract Vector2[] Outline { get; }

        /// <summary>The outline scaled, turned and moved with the object.</summary>
        internal Vector2[] WorldOutline() => Outline.Select(p =>
            (Vector2)(transform.rotation * new Vector3(p.x * transform.localScale.x, p.y * transform.localScale.y, 0))
            + (Vector2)transform.position).ToArray();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2[] Outline => new[] {
            new Vector2(-size.x / 2, -size.y / 2), new Vector2(size.x / 2, -size.y / 2),
            new Vector2(size.x / 2, size.y / 2), new Vector2(-size.x / 2, size.y / 2) };
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        internal override Vector2[] Outline => points;
    }

    /// <summary>
    /// There is no gravity or mass here. In Unity a new dynamic body falls under the default
    /// gravity scale of 1, and here it moves only by its velocity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
    }

    public struct RaycastHit2D
    {
        public Transform transform { get; }
        public Vector2 point { get; }
        public float distance { get; }

        internal RaycastHit2D(Transform transform, Vector2 point, float distance)
        {
            this.transform = transform;
            this.point = point;
            this.distance = distance;
        }

        public static implicit operator bool(RaycastHit2D hit) => hit.transform != null;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> Touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>The nearest enabled collider on the mask's layers that the ray meets.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // A ray that starts inside a collider hits that collider's far edge here. By default
            // Unity reports the hit at distance 0, at the origin.
            Vector2 unit = direction.normalized;
            RaycastHit2D nearest = default;
            foreach (var collider in Colliders().Where(c => (layerMask >> c.gameObject.layer & 1) == 1))
            {
                Vector2[] outline = collider.WorldOutline();
                for (int i = 0; i < outline.Length; i++)
                {
                    // origin + t * unit meets the edge start + u * edge where 0 <= u <= 1.
                    Vector2 start = outline[i], edge = outline[(i + 1) % outline.Length] - start, toStart = start - origin;
                    float denominator = Cross(unit, edge);
                    if (denominator == 0) continue;
                    float t = Cross(toStart, edge) / denominator, u = Cross(toStart, unit) / denominator;
                    if (t >= 0 && t <= distance && u >= 0 && u <= 1 && (!nearest || t < nearest.distance))
                        nearest = new RaycastHit2D(collider.transform, origin + unit * t, t);
                }
            }
            return nearest;
        }

        /// <summary>
        /// One physics step: bodies move, then each pair of colliders that begins to overlap sends
        /// OnTriggerEnter2D to every MonoBehaviour of both objects, disabled ones too.
        /// </summary>
        internal static void Step()
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                body.transform.Rotate(0, 0, body.angularVelocity * Time.deltaTime);
            }
            var colliders = Colliders().Select(c => (collider: c, outline: c.WorldOutline())).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            var entering = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i].collider, colliders[j].collider);
                    if (Separated(colliders[i].outline, colliders[j].outline) || Separated(colliders[j].outline, colliders[i].outline)) continue;
                    touching.Add(pair);
                    // Any two enabled overlapping colliders raise the event here. Unity needs at
                    // least one Rigidbody2D and one trigger collider, and it also sends
                    // OnTriggerStay2D and OnTriggerExit2D, which this stub never sends.
                    if (!Touching.Contains(pair)) entering.Add(pair);
                }
            Touching = touching;
            foreach (var (a, b) in entering)
            {
                Enter(a, b);
                Enter(b, a);
            }
        }

        static IEnumerable<Collider2D> Colliders() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled);

        static void Enter(Collider2D collider, Collider2D other)
        {
            foreach (var behaviour in collider.gameObject.components.OfType<MonoBehaviour>())
                behaviour.Send("OnTriggerEnter2D", other);
        }

        /// <summary>Whether one of a's edge normals is an axis on which the two outlines don't meet.</summary>
        static bool Separated(Vector2[] a, Vector2[] b)
        {
            for (int i = 0; i < a.Length; i++)
            {
                Vector2 edge = a[(i + 1) % a.Length] - a[i], axis = new Vector2(-edge.y, edge.x);
                float minA = a.Min(p => Dot(p, axis)), maxA = a.Max(p => Dot(p, axis));
                float minB = b.Min(p => Dot(p, axis)), maxB = b.Max(p => Dot(p, axis));
                if (maxA < minB || maxB < minA) return true;
            }
            return false;
        }

        static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
        static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;
    }
}
