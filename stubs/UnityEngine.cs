// A plain stand-in for the Unity engine, not the engine: the members that the scripts call and the
// few that the host's part (example, tests) needs to build and drive a scene. It renders nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public enum KeyCode { None, Space, A, D, LeftArrow, RightArrow, LeftShift }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
            float distance = MathF.Sqrt(dx * dx + dy * dy + dz * dz), step = maxDistanceDelta / distance;
            if (distance <= maxDistanceDelta) return target;
            return new Vector3(current.x + dx * step, current.y + dy * step, current.z + dz * step);
        }
    }

    /// <summary>Holds its Euler angles, each kept in 0..360 as Unity reports them.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
        static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    /// <summary>Only passed to DrawRay, which draws nothing.</summary>
    public struct Color
    {
        public static Color red, green;
    }

    public record struct Vector3Int(int x, int y, int z);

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

    public static class Mathf
    {
        public const float Rad2Deg = 180 / MathF.PI;
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float MoveTowards(float current, float target, float maxDelta) =>
            MathF.Abs(target - current) <= maxDelta ? target : current + MathF.Sign(target - current) * maxDelta;
    }

    public static class Time
    {
        /// <summary>
        /// Both steps are fixed at 0.02 seconds in this stub, whereas Unity measures deltaTime from
        /// each rendered frame, so it varies.
        /// </summary>
        public static float deltaTime = 0.02f, fixedDeltaTime = 0.02f;
    }

    /// <summary>Input state that the host sets for each frame.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysHeld = new();
        public static readonly bool[] mouseButtonsHeld = new bool[3];
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
        public static bool GetMouseButton(int button) => mouseButtonsHeld[button];

        /// <summary>"Horizontal" as Unity's default input settings map it.</summary>
        public static float GetAxisRaw(string axisName) =>
            (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
    }

    public static class Debug
    {
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class GameObject
    {
        /// <summary>Every object of the loaded scene; the host clears it to load a new one.</summary>
        public static readonly List<GameObject> scene = new();
        readonly List<Component> components = new();
        public string name;
        public int layer;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the named method, private too, on each component.</summary>
        public void SendMessage(string methodName)
        {
            // A method that no component has is skipped silently here, while Unity's SendMessage
            // by default logs an error when nothing receives it; this stub also calls matching
            // methods on every component, not only on MonoBehaviours.
            foreach (Component component in components)
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.Euler(0, 0, 0);

        public void Translate(Vector3 translation) => position = new Vector3(position.x + translation.x, position.y + translation.y, position.z + translation.z);

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Vector3 angles = localRotation.eulerAngles;
            localRotation = Quaternion.Euler(angles.x + xAngle, angles.y + yAngle, angles.z + zAngle);
        }
    }

    /// <summary>An orthographic camera.</summary>
    public class Camera : Component
    {
        public static Camera main;
        public int pixelWidth = 1280, pixelHeight = 720;
        public float orthographicSize = 5;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / pixelHeight;
            Vector3 camera = transform.position;
            return new Vector3(camera.x + (position.x - pixelWidth / 2f) * unitsPerPixel, camera.y + (position.y - pixelHeight / 2f) * unitsPerPixel, camera.z + position.z);
        }
    }

    public class Animator : Component
    {
        static readonly Dictionary<int, string> stateNames = new();
        public float speed = 1;
        public string stateName;

        public static int StringToHash(string name)
        {
            // On modern .NET string.GetHashCode is randomized per process, so these hashes change
            // between runs, unlike Unity's, which stay fixed for a name.
            int hash = name.GetHashCode();
            stateNames[hash] = name;
            return hash;
        }

        /// <summary>Like Unity, leaves the state as it is when no state has that hash.</summary>
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer)
        {
            // Duration and layer are ignored and the state switches at once, where Unity blends
            // into it over the given fraction of the state's length.
            if (stateNames.TryGetValue(stateHashName, out string name)) stateName = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class BoxCollider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds => new Bounds { center = transform.position, extents = new Vector3(size.x / 2, size.y / 2) };
    }

    public struct RaycastHit2D
    {
        public BoxCollider2D collider;
    }

    public static class Physics2D
    {
        static IEnumerable<T> All<T>() => GameObject.scene.Select(o => o.GetComponent<T>()).Where(c => c != null);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = default;
            float nearest = float.MaxValue;
            foreach (BoxCollider2D box in All<BoxCollider2D>())
            {
                if ((layerMask & 1 << box.gameObject.layer) == 0) continue;
                Bounds b = box.bounds;
                float enter = 0, exit = distance;
                if (Slab(origin.x, direction.x, b.center.x, b.extents.x, ref enter, ref exit)
                    && Slab(origin.y, direction.y, b.center.y, b.extents.y, ref enter, ref exit) && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = box;
                }
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float center, float extent, ref float enter, ref float exit)
        {
            if (direction == 0) return MathF.Abs(origin - center) <= extent;
            float t1 = (center - extent - origin) / direction, t2 = (center + extent - origin) / direction;
            enter = MathF.Max(enter, MathF.Min(t1, t2));
            exit = MathF.Min(exit, MathF.Max(t1, t2));
            return enter <= exit;
        }

        /// <summary>Gravity, motion, and landing on top of a box, for bodies that carry a box collider.</summary>
        public static void Simulate(float step)
        {
            foreach (Rigidbody2D body in All<Rigidbody2D>())
            {
                BoxCollider2D own = body.GetComponent<BoxCollider2D>();
                float bottomBefore = Bottom(own);
                body.velocity.y -= 9.81f * step;
                body.transform.Translate(body.velocity * step);
                foreach (BoxCollider2D box in All<BoxCollider2D>())
                {
                    float top = box.bounds.center.y + box.bounds.extents.y;
                    if (box != own && body.velocity.y <= 0 && bottomBefore >= top - 0.001f && Bottom(own) < top
                        && MathF.Abs(own.bounds.center.x - box.bounds.center.x) < own.bounds.extents.x + box.bounds.extents.x)
                    {
                        body.transform.Translate(new Vector3(0, top - Bottom(own)));
                        body.velocity.y = 0;
                    }
                }
            }
        }

        static float Bottom(BoxCollider2D box) => box.bounds.center.y - box.bounds.extents.y;
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase
    {
        public string name;
    }

    /// <summary>A tilemap at the origin with cells one unit wide.</summary>
    public class Tilemap : Component
    {
        readonly Dictionary<Vector3Int, TileBase> tiles = new();

        public Vector3Int WorldToCell(Vector3 position) => new((int)MathF.Floor(position.x), (int)MathF.Floor(position.y), (int)MathF.Floor(position.z));
        public TileBase GetTile(Vector3Int position) => tiles.GetValueOrDefault(position);

        public void SetTile(Vector3Int position, TileBase tile) => tiles[position] = tile;
    }
}

namespace UnityEngine.UI
{
    public class InputField : Component
    {
        public string text = "";
    }
}

namespace Unity.VisualScripting
{
    public enum MouseButton { Left, Right, Middle }
}

namespace Unity.Mathematics
{
    public static class math
    {
        public static float floor(float x) => MathF.Floor(x);
        public static float ceil(float x) => MathF.Ceiling(x);
    }
}
