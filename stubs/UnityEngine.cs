// Stand-in for the Unity engine, not the engine: only the members that the scripts and the example call,
// with Engine.Frame as the player loop and box colliders on a flat floor at y = 0.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object { public string name; }
public class ScriptableObject : Object { }
public class Sprite : Object { }
public class Texture2D : Object { }

public class Component : Object
{
    public GameObject gameObject;
    internal bool awake, started;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    /// <summary>
    /// The value a routine yields is ignored, and each routine advances one step per Engine.Frame.
    /// Unity instead honours yield instructions such as WaitForSeconds, and returns a Coroutine
    /// rather than void.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) { if (routine.MoveNext()) Engine.routines.Add(routine); }
}

public class GameObject : Object
{
    public Transform transform;
    public bool activeSelf = true;
    List<Component> components = new List<Component>();

    public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); }

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        Engine.components.Add(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// This only sets the flag and never calls OnEnable or OnDisable, and children are unaffected.
    /// Unity runs those callbacks and deactivates the whole hierarchy.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Transform parent { get; private set; }
    public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    /// <summary>
    /// This keeps the world position but not the world rotation. Unity's SetParent keeps both by
    /// default.
    /// </summary>
    public void SetParent(Transform newParent) { Vector3 p = position; parent = newParent; position = p; }
    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
}

public struct Vector2 { public float x, y; public Vector2(float x, float y) { this.x = x; this.y = y; } }

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 up => new Vector3(0, 1, 0);
    public float this[int i] => i == 0 ? x : i == 1 ? y : z;
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    /// <summary>
    /// A zero vector gives NaN components here. Unity returns a zero vector when the magnitude is
    /// too small.
    /// </summary>
    public Vector3 normalized => this / magnitude;
    public static Vector3 ClampMagnitude(Vector3 v, float max) => v.magnitude > max ? v.normalized * max : v;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    public static Vector3 operator *(float f, Vector3 v) => v * f;
    public static Vector3 operator /(Vector3 v, float f) => v * (1 / f);
    public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    static Quaternion AngleAxis(float degrees, Vector3 axis)
    {
        float half = degrees * MathF.PI / 360f;
        axis = axis * MathF.Sin(half);
        return new Quaternion(axis.x, axis.y, axis.z, MathF.Cos(half));
    }

    // Unity's order: z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) =>
        AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, new Vector3(0, 0, 1));

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
        return new Vector3(r.x, r.y, r.z);
    }
}

public struct Color { public float r, g, b, a; public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; } }

public static class Mathf
{
    public static float Sqrt(float f) => MathF.Sqrt(f);
    /// <summary>
    /// Math.Clamp throws when min exceeds max. Unity's Mathf.Clamp does not throw.
    /// </summary>
    public static float Clamp(float v, float min, float max) => Math.Clamp(v, min, max);
    public static float Clamp01(float v) => Clamp(v, 0, 1);
}

public static class Time { public static float deltaTime; }
public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
public static class Screen { public static int width = 1920, height = 1080; }
public enum CursorLockMode { None, Locked }
public static class Cursor { public static CursorLockMode lockState; public static bool visible = true; }

public class AudioSource : Behaviour { float v = 1; public float volume { get => v; set => v = Mathf.Clamp01(value); } }

// Save writes a file in the working folder; the next start reads it back.
public static class PlayerPrefs
{
    const string file = "PlayerPrefs.txt";
    static Dictionary<string, float> prefs = File.Exists(file)
        ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture))
        : new Dictionary<string, float>();

    public static float GetFloat(string key, float defaultValue = 0) => prefs.GetValueOrDefault(key, defaultValue);
    public static void SetFloat(string key, float value) => prefs[key] = value;
    public static void Save() => File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
}

public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class HideInInspector : Attribute { }
public class SerializeField : Attribute { }
public class ExecuteAlways : Attribute { }

public static class Engine
{
    internal static List<Component> components = new List<Component>();
    internal static List<IEnumerator> routines = new List<IEnumerator>();

    // Awake and OnEnable for new components of active objects, Start once, Update, then coroutines.
    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        foreach (Component c in components.ToList())
            if (!c.awake && c.gameObject.activeSelf)
            {
                c.awake = true;
                Call(c, "Awake");
                if (Running(c)) Call(c, "OnEnable");
            }
        foreach (Component c in components.ToList())
            if (c.awake && !c.started && Running(c)) { c.started = true; Call(c, "Start"); }
        List<IEnumerator> running = routines.ToList();
        foreach (Component c in components.ToList())
            if (c.started && Running(c)) Call(c, "Update");
        foreach (IEnumerator r in running)
            if (!r.MoveNext()) routines.Remove(r);
    }

    /// <summary>
    /// Only the component's own object is checked. Unity also requires every parent to be active.
    /// </summary>
    static bool Running(Component c) => c.gameObject.activeSelf && !(c is Behaviour b && !b.enabled);

    // Unity calls these methods by name, private ones too.
    static void Call(Component c, string method) =>
        c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(c, null);
}

public struct Ray { public Vector3 origin, direction; }
public struct RaycastHit { public Collider collider; public float distance; }

public class Camera : Behaviour
{
    /// <summary>
    /// This returns the first Camera component of any kind. Unity returns the first enabled camera
    /// tagged MainCamera.
    /// </summary>
    public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault();

    public Ray ScreenPointToRay(Vector3 point)
    {
        float t = MathF.Tan(MathF.PI / 6), w = Screen.width, h = Screen.height;
        Vector3 d = new Vector3((point.x / w * 2 - 1) * t * w / h, (point.y / h * 2 - 1) * t, 1);
        // A field of view of 60 degrees.
        return new Ray { origin = transform.position, direction = transform.rotation * d.normalized };
    }
}

// An axis-aligned box of the given size around its transform.
public class Collider : Component
{
    public Vector3 size = new Vector3(1, 1, 1);

    // Where the ray enters the box, or -1; a ray that starts inside does not hit.
    internal float Enter(Ray ray)
    {
        Vector3 low = transform.position - size / 2, high = low + size;
        float near = float.NegativeInfinity, far = float.PositiveInfinity;
        for (int i = 0; i < 3; i++)
        {
            float a = (low[i] - ray.origin[i]) / ray.direction[i], b = (high[i] - ray.origin[i]) / ray.direction[i];
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
        }
        return near >= 0 && near <= far ? near : -1;
    }
}

public static class Physics
{
    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
    {
        hit = new RaycastHit { distance = maxDistance };
        foreach (Collider c in Engine.components.OfType<Collider>().Where(c => c.gameObject.activeSelf))
        {
            float d = c.Enter(ray);
            if (d >= 0 && d <= hit.distance) hit = new RaycastHit { collider = c, distance = d };
        }
        return hit.collider != null;
    }
}

public class CharacterController : Component
{
    public bool isGrounded;

    /// <summary>
    /// Only the floor at y = 0 stops motion, and colliders are passed through. Unity's controller
    /// collides with them.
    /// </summary>
    public void Move(Vector3 motion)
    {
        Vector3 p = transform.position + motion;
        isGrounded = p.y <= 0;
        p.y = Math.Max(p.y, 0);
        transform.position = p;
    }
}

public enum ForceMode { Impulse }
public enum CollisionDetectionMode { ContinuousDynamic }

public class Rigidbody : Component
{
    public bool isKinematic;
    public CollisionDetectionMode collisionDetectionMode;
    /// <summary>
    /// Velocity is never applied to the position and no gravity acts. Unity simulates both.
    /// </summary>
    public Vector3 velocity;

    // An impulse on a mass of 1.
    public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force;
}
