// Stand-in for the Unity engine, not the engine: only the members that the game's scripts and host call.
using System.Collections;
using System.Reflection;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 up => new Vector3(0, 1, 0);
    public float magnitude => MathF.Sqrt(Dot(this, this));
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -1 * b;
    public static Vector3 operator *(float f, Vector3 a) => new Vector3(f * a.x, f * a.y, f * a.z);
    public static Vector3 operator *(Vector3 a, float f) => f * a;
    public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    // Degrees, turning about z first, then x, then y.
    public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    static Quaternion Axis(float degrees, float x, float y, float z)
    {
        float half = degrees * MathF.PI / 360f, s = MathF.Sin(half);
        return new Quaternion(x * s, y * s, z * s, MathF.Cos(half));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
        return new Vector3(r.x, r.y, r.z);
    }
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => MathF.Min(MathF.Max(value, min), max);
}

public static class Random
{
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
}

public static class Time
{
    /// <summary>
    /// Time.time is a settable field here, and the tests reset it. In Unity it is read-only.
    /// </summary>
    public static float timeScale = 1f, time;
    /// <summary>
    /// The frame time is fixed here at 0.02 s, scaled by timeScale. In Unity the frame time varies
    /// with the frame rate.
    /// </summary>
    public static float deltaTime => 0.02f * timeScale;
}

public enum KeyCode { Space, Tab }

// Held this frame and the last: keys and buttons at 1, axes at their value.
public static class Input
{
    internal static Dictionary<string, float> held = new(), before = new();
    /// <summary>
    /// The held value is returned at once, without the smoothing Unity applies to keyboard axes.
    /// </summary>
    public static float GetAxis(string axisName) => held.GetValueOrDefault(axisName);
    public static bool GetKey(KeyCode key) => held.ContainsKey(key.ToString());
    public static bool GetKeyDown(KeyCode key) => GetKey(key) && !before.ContainsKey(key.ToString());
    public static bool GetButton(string buttonName) => held.ContainsKey(buttonName);
}

public enum CursorLockMode { None, Locked, Confined }

public static class Cursor
{
    public static CursorLockMode lockState;
}

public static class Application
{
    public static bool quitRequested;
    /// <summary>
    /// This only sets the flag that the host's loop checks, whereas Unity closes the player.
    /// </summary>
    public static void Quit() => quitRequested = true;
}

public class Object
{
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // Clones the object with its children, pointing references into them at their clones.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var clones = new Dictionary<object, object>();
        foreach (var g in GameObject.all.Where(g => g.IsIn(original)).ToList())
        {
            var copy = (GameObject)(clones[g] = new GameObject(g.name) { tag = g.tag, activeSelf = g.activeSelf });
            copy.components.Clear();
            foreach (var c in g.components)
                copy.components.Add((Component)(clones[c] = c.MemberwiseClone()));
        }
        foreach (var (c, f) in clones.Values.OfType<Component>().SelectMany(c => c.GetType().GetFields(Members).Select(f => (c, f))))
        {
            if (f.GetValue(c) is object v && clones.TryGetValue(v, out var clone))
                f.SetValue(c, clone);
        }
        var root = ((GameObject)clones[original]).transform;
        (root.parent, root.localPosition, root.localRotation) = (null, position, rotation);
        return root.gameObject;
    }

    // At the end of the frame, with its children.
    public static void Destroy(GameObject obj) => obj.destroyed = true;

    public static T[] FindObjectsOfType<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    internal static readonly List<GameObject> all = new();
    internal readonly List<Component> components = new();
    internal bool destroyed;
    public string name, tag = "Untagged";
    public bool activeSelf = true;

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        all.Add(this);
    }

    public Transform transform => (Transform)components[0];
    GameObject up => transform.parent?.gameObject;
    public bool activeInHierarchy => activeSelf && (up?.activeInHierarchy ?? true);
    internal bool IsIn(GameObject root) => this == root || (up?.IsIn(root) ?? false);
    internal bool Gone => destroyed || (up?.Gone ?? false);
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject Find(string name) => all.Find(g => g.name == name && g.activeInHierarchy);
    public static GameObject FindWithTag(string tag) => all.Find(g => g.tag == tag && g.activeInHierarchy);

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    // A UI button's call: to the method, public or private, of each behaviour that has it.
    public void SendMessage(string methodName, params object[] value)
    {
        // A method that no behaviour has throws here, and any number of arguments is passed. Unity
        // logs an error instead and passes at most one value.
        if (components.OfType<MonoBehaviour>().ToList().Count(b => b.Call(methodName, value)) == 0)
            throw new MissingMethodException($"{name} has no {methodName}");
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string name => gameObject.name;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    // The engine's own motion, before Update.
    internal virtual void Step() { }
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;
    public Vector3 right => rotation * new Vector3(1, 0, 0);
    public Vector3 forward => rotation * new Vector3(0, 0, 1);
    public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
}

public class MonoBehaviour : Component
{
    internal bool started;

    internal bool Call(string method, params object[] args)
    {
        var m = GetType().GetMethod(method, Members);
        m?.Invoke(this, args);
        return m != null;
    }

    public void StartCoroutine(IEnumerator routine)
    {
        var r = new Routine { owner = this, stack = new([routine]) };
        if (r.Advance())
            Routine.all.Add(r);
    }

    public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Repeat(methodName, time, repeatRate));

    IEnumerator Repeat(string methodName, float time, float repeatRate)
    {
        yield return new WaitForSeconds(time);
        while (Call(methodName))
            yield return new WaitForSeconds(repeatRate);
    }
}

class Routine
{
    internal static readonly List<Routine> all = new();
    public MonoBehaviour owner;
    public Stack<IEnumerator> stack;
    float until;

    /// <summary>
    /// A routine whose object is inactive waits here and resumes when the object is active again.
    /// Unity stops an object's coroutines when the object is deactivated.
    /// </summary>
    public bool Ready => owner.gameObject.activeInHierarchy && Time.time >= until;

    public bool Advance()
    {
        while (stack.TryPeek(out var e))
        {
            if (!e.MoveNext())
                stack.Pop();
            else if (e.Current is IEnumerator nested)
                stack.Push(nested);
            else
            {
                until = Time.time + ((e.Current as WaitForSeconds)?.seconds ?? 0);
                return true;
            }
        }
        return false;
    }
}

public class WaitForSeconds
{
    public readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Animator : Component
{
    readonly Dictionary<string, bool> bools = new();
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}

public class Camera : Component { }

public class Rigidbody : Component
{
    public Vector3 velocity;

    internal override void Step()
    {
        // Nothing pulls the body down and no collision pushes it. Unity's Rigidbody falls under
        // gravity by default.
        transform.position += velocity * Time.deltaTime;
        // Ground friction: horizontal velocity that nothing sets again dies away in about a second.
        float keep = MathF.Max(0, 1 - 10 * Time.deltaTime);
        velocity = new Vector3(velocity.x * keep, velocity.y, velocity.z * keep);
    }
}

// A sphere around its object's position.
public class Collider : Component
{
    public float radius = 0.5f;
}

public class Collision
{
    public Collider collider;
}

public struct RaycastHit
{
    public Transform transform;
}

public static class Physics
{
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
    {
        hitInfo = default;
        var d = 1 / direction.magnitude * direction;
        foreach (var c in Object.FindObjectsOfType<Collider>())
        {
            // Where the ray enters: behind the origin when it starts inside, NaN when it passes by.
            var o = c.transform.position - origin;
            float along = Vector3.Dot(o, d), t = along - MathF.Sqrt(c.radius * c.radius - Vector3.Dot(o, o) + along * along);
            if (t > 0 && t <= maxDistance)
                (hitInfo.transform, maxDistance) = (c.transform, t);
        }
        return hitInfo.transform != null;
    }
}

public static class PlayerLoop
{
    static HashSet<(Collider, Collider)> touching = new();

    // The host's frame, holding keys, buttons ("Fire1") and axes ("Horizontal=1").
    public static void Step(params string[] inputs)
    {
        (Input.before, Input.held) = (Input.held, inputs.Select(i => i.Split('=')).ToDictionary(p => p[0], p => p.Length > 1 ? float.Parse(p[1]) : 1));
        // First, so that a coroutine started in this frame goes on in the next.
        foreach (var r in Routine.all.ToList().Where(r => r.Ready && !r.Advance()))
            Routine.all.Remove(r);
        foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started))
        {
            b.started = true;
            b.Call("Start");
        }
        foreach (var c in Object.FindObjectsOfType<Component>())
            c.Step();
        Collide();
        foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy))
            b.Call("Update");
        GameObject.all.RemoveAll(g => g.Gone);
        SceneManagement.SceneManager.Apply();
        Routine.all.RemoveAll(r => !GameObject.all.Contains(r.owner.gameObject));
        Time.time += Time.deltaTime;
    }

    // Colliders that begin to overlap tell their behaviours.
    static void Collide()
    {
        var colliders = Object.FindObjectsOfType<Collider>();
        // Any two overlapping colliders report here, with no rigidbody needed. Unity sends
        // collision messages only when a Rigidbody is involved.
        var now = colliders.SelectMany(a => colliders.Where(b => a != b && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius).Select(b => (a, b))).ToHashSet();
        foreach (var (a, b) in now.Except(touching))
        {
            foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                m.Call("OnCollisionEnter", new Collision { collider = b });
        }
        touching = now;
    }
}
