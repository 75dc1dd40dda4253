// Stand-in for the game engine: objects, messages, the player loop, time, input, saved preferences,
// physics (velocity, axis-aligned boxes, raycasts) and math (System.Numerics does the arithmetic).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    // A destroyed object compares equal to null.
    public static bool operator ==(Object a, Object b)
    {
        bool aIsNull = ReferenceEquals(a, null) || a.destroyed, bIsNull = ReferenceEquals(b, null) || b.destroyed;
        return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);

    // The clone holds a copy of each component; fields that pointed at the original or its components
    // point at the clone's, and lists become new lists.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        var copies = new Dictionary<object, object> { [original] = clone, [original.transform] = clone.transform };
        original.components.Skip(1).ToList().ForEach(component => clone.components.Add((Component)(copies[component] = component.MemberwiseClone())));
        foreach (Component copy in clone.components.Skip(1))
        {
            for (Type type = copy.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, Copy(field.GetValue(copy), copies));
                }
            }
        }
        return clone;
    }

    static object Copy(object value, Dictionary<object, object> copies)
    {
        if (value is IList list && value.GetType().IsGenericType)
        {
            var copy = (IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list)
            {
                copy.Add(Copy(item, copies));
            }
            return copy;
        }
        return value != null && copies.TryGetValue(value, out object mapped) ? mapped : value;
    }

    public static void Destroy(Object obj)
    {
        // Destruction takes effect at once: the object leaves the scene and compares equal to null
        // within the same frame, whereas Unity delays Destroy until the end of the current frame.
        obj.destroyed = true;
        if (obj is GameObject gameObject)
        {
            gameObject.components.ForEach(component => component.destroyed = true);
            GameObject.scene.Remove(gameObject);
        }
    }
}

public class GameObject : Object
{
    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal readonly List<Component> components = new List<Component>();
    public string name;
    public string tag = "Untagged";

    // A prefab is a template for Instantiate: it is not in the scene, gets no messages and is not found.
    public GameObject(string name, bool prefab = false)
    {
        this.name = name;
        AddComponent<Transform>();
        if (!prefab)
        {
            scene.Add(this);
        }
    }

    public bool activeSelf { get; private set; } = true;
    public Transform transform => (Transform)components[0];
    public GameObject gameObject => this;

    /// <summary>
    /// Only the flag changes here; Unity would also call OnEnable or OnDisable, which this stub
    /// never sends.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        // No Awake is sent, unlike Unity, which calls it as the component is added. The new
        // behaviour gets only Start, on the next RunFrame.
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public static GameObject Find(string name) => FindAll(gameObject => gameObject.name == name).FirstOrDefault();
    /// <summary>
    /// A tag never set anywhere gives an empty array here, whereas Unity throws for a tag that is
    /// not defined in its tag manager.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => FindAll(gameObject => gameObject.tag == tag);
    static GameObject[] FindAll(Func<GameObject, bool> match) => scene.Where(gameObject => gameObject.activeSelf && match(gameObject)).ToArray();
    internal static List<T> Live<T>() => scene.Where(gameObject => gameObject.activeSelf).SelectMany(gameObject => gameObject.components.OfType<T>()).ToList();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 forward => rotation * Vector3.forward;

    public void Translate(Vector3 translation) => position += rotation * translation;
    public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
}

public class MonoBehaviour : Component
{
    internal bool started;

    public static void print(object message) => Console.WriteLine(message);
}

// An orthographic camera on a 1080 x 1920 portrait screen.
public class Camera : Component
{
    public float orthographicSize = 5;

    public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();

    public Ray ScreenPointToRay(Vector3 pixel)
    {
        var inPlane = new Vector3((pixel.x / 1080 - 0.5f) * 1080 / 1920, pixel.y / 1920 - 0.5f, 0) * (2 * orthographicSize);
        return new Ray { origin = transform.position + transform.rotation * inPlane, direction = transform.forward };
    }
}

// The host's side of the player loop.
public static class Engine
{
    internal const float FixedStep = 0.02f;
    static double fixedTime;

    public static void NewScene()
    {
        GameObject.scene.Clear();
        Physics.touching.Clear();
        Input.Clear();
        fixedTime = Time.time = 0;
        Time.timeScale = 1;
        Application.quitRequested = false;
    }

    public static void RunFrame(float seconds)
    {
        Time.time += seconds * Time.timeScale;
        Input.NextFrame();
        SendToAll("Start");
        // Time.time keeps the frame's value inside FixedUpdate here, whereas Unity reports the
        // fixed step's time there.
        for (Time.deltaTime = FixedStep; fixedTime + FixedStep <= Time.time + 1e-5; fixedTime += FixedStep)
        {
            SendToAll("FixedUpdate");
            Physics.Step();
        }
        Time.deltaTime = seconds * Time.timeScale;
        SendToAll("Update");
    }

    static void SendToAll(string message)
    {
        GameObject.Live<MonoBehaviour>().ForEach(behaviour => Send(behaviour, message));
    }

    // Start comes once, before any other message; a behaviour without the method is skipped.
    internal static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
    {
        void Call(string name, object[] values) => behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, values);
        if (!behaviour.destroyed && behaviour.gameObject.activeSelf)
        {
            if (!behaviour.started)
            {
                behaviour.started = true;
                Call("Start", null);
            }
            if (message != "Start")
            {
                Call(message, arguments);
            }
        }
    }
}

public static class Time
{
    public static float time, deltaTime, timeScale = 1;
}

// Down and Up are true in the one frame in which the held state changed.
public static class Input
{
    public static readonly HashSet<string> held = new HashSet<string>();
    public static Vector3 mousePosition;
    static string[] last = { }, down = { }, up = { };

    /// <summary>
    /// Keys and buttons share one set, so GetKey("Fire1") works here; Unity's GetKey takes only key
    /// names and throws for a button name such as Fire1.
    /// </summary>
    public static bool GetKey(string name) => held.Contains(name);
    public static bool GetButtonDown(string name) => down.Contains(name);
    public static bool GetButtonUp(string name) => up.Contains(name);

    internal static void NextFrame()
    {
        down = held.Except(last).ToArray();
        up = last.Except(held).ToArray();
        last = held.ToArray();
    }

    internal static void Clear()
    {
        held.Clear();
        last = down = up = new string[0];
    }
}

public static class Application
{
    public static bool quitRequested;

    public static void Quit() => quitRequested = true;
}

public static class Random
{
    static readonly System.Random source = new System.Random();

    public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    public static int Range(int min, int max) => source.Next(min, max);
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
}

// Each value is written to the file at once, so it survives a restart of the program.
public static class PlayerPrefs
{
    public static string path = "PlayerPrefs.txt";

    public static int GetInt(string key) => Load().GetValueOrDefault(key);

    public static void SetInt(string key, int value)
    {
        Dictionary<string, int> values = Load();
        values[key] = value;
        File.WriteAllLines(path, values.Select(pair => pair.Key + "\t" + pair.Value));
    }

    static Dictionary<string, int> Load() => File.Exists(path) ? File.ReadAllLines(path).Select(line => line.Split('\t')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1])) : new Dictionary<string, int>();
}

public class Rigidbody : Component
{
    /// <summary>
    /// Bodies here feel no gravity and no drag, while Unity's Rigidbody falls under gravity by
    /// default.
    /// </summary>
    public Vector3 velocity;

    // Mass 1: the force, turned from the body's axes into the world's, acts for one fixed step.
    public void AddRelativeForce(Vector3 force) => velocity += transform.rotation * force * Engine.FixedStep;
}

public class BoxCollider : Component
{
    public Vector3 size = new Vector3(1, 1, 1);

    /// <summary>
    /// The boxes ignore rotation and scale and count faces that only touch as apart, unlike Unity's
    /// colliders, which turn with their transform.
    /// </summary>
    internal bool Overlaps(BoxCollider other)
    {
        N.Vector3 gap = N.Vector3.Abs(transform.position.Numeric - other.transform.position.Numeric) - (size.Numeric + other.size.Numeric) / 2;
        return gap.X < 0 && gap.Y < 0 && gap.Z < 0;
    }
}

public class Collision
{
    public GameObject gameObject { get; internal set; }
}

public struct Ray
{
    public Vector3 origin, direction;
}

public struct RaycastHit
{
    public Vector3 point;
}

public static class Physics
{
    internal static readonly HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

    internal static void Step()
    {
        foreach (Rigidbody body in GameObject.Live<Rigidbody>())
        {
            body.transform.position += body.velocity * Engine.FixedStep;
        }
        List<BoxCollider> boxes = GameObject.Live<BoxCollider>();
        touching.RemoveWhere(pair => !boxes.Contains(pair.Item1) || !boxes.Contains(pair.Item2));
        for (int i = 0; i < boxes.Count; i++)
        {
            for (int j = i + 1; j < boxes.Count; j++)
            {
                var pair = (boxes[i], boxes[j]);
                if (!boxes[i].Overlaps(boxes[j]))
                {
                    touching.Remove(pair);
                }
                else if (touching.Add(pair) && (boxes[i].GetComponent<Rigidbody>() != null || boxes[j].GetComponent<Rigidbody>() != null))
                {
                    // A new overlap only sends OnCollisionEnter. The bodies are not pushed apart
                    // and pass through each other, whereas Unity's physics separates them.
                    Collide(boxes[i], boxes[j]);
                    Collide(boxes[j], boxes[i]);
                }
            }
        }
    }

    static void Collide(BoxCollider box, BoxCollider other)
    {
        var collision = new Collision { gameObject = other.gameObject };
        box.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(behaviour => Engine.Send(behaviour, "OnCollisionEnter", collision));
    }

    // The nearest box that the ray enters, by the slab method.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo)
    {
        hitInfo = default;
        float nearest = float.PositiveInfinity;
        foreach (BoxCollider box in GameObject.Live<BoxCollider>())
        {
            N.Vector3 half = box.size.Numeric / 2, centre = box.transform.position.Numeric - ray.origin.Numeric;
            N.Vector3 first = (centre - half) / ray.direction.Numeric, second = (centre + half) / ray.direction.Numeric;
            N.Vector3 enter = N.Vector3.Min(first, second), leave = N.Vector3.Max(first, second);
            float near = MathF.Max(enter.X, MathF.Max(enter.Y, enter.Z));
            float far = MathF.Min(leave.X, MathF.Min(leave.Y, leave.Z));
            if (near >= 0 && near <= far && near < nearest)
            {
                nearest = near;
                hitInfo.point = ray.origin + ray.direction * near;
            }
        }
        return nearest < float.PositiveInfinity;
    }
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z)
    {
    }

    internal N.Vector3 Numeric => new N.Vector3(x, y, z);

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 back => new Vector3(0, 0, -1);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.Numeric + b.Numeric);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.Numeric - b.Numeric);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.Numeric * d);
    public static bool operator ==(Vector3 a, Vector3 b) => N.Vector3.DistanceSquared(a.Numeric, b.Numeric) < 1e-10f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        N.Vector3 toTarget = target.Numeric - current.Numeric;
        float distance = toTarget.Length();
        return distance <= maxDistanceDelta ? target : new Vector3(current.Numeric + toTarget / distance * maxDistanceDelta);
    }

    public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
    {
        N.Vector3 from = N.Vector3.Normalize(current.Numeric), to = N.Vector3.Normalize(target.Numeric);
        float angle = MathF.Acos(Math.Clamp(N.Vector3.Dot(from, to), -1, 1));
        N.Vector3 axis = N.Vector3.Cross(from, to);
        if (axis.LengthSquared() < 1e-12f)
        {
            // Opposite directions: turn about the world up, or about X when pointing straight up or down.
            axis = MathF.Abs(from.Y) < 0.9f ? N.Vector3.UnitY - from * from.Y : N.Vector3.UnitX - from * from.X;
        }
        N.Vector3 turned = N.Vector3.Transform(from, N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), MathF.Min(maxRadiansDelta, angle)));
        float length = current.Numeric.Length(), targetLength = target.Numeric.Length();
        return new Vector3(turned * (length + Math.Clamp(targetLength - length, -maxMagnitudeDelta, maxMagnitudeDelta)));
    }

    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public struct Quaternion
{
    const float Degree = MathF.PI / 180;
    internal N.Quaternion value;

    Quaternion(N.Quaternion value) => this.value = value;

    public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

    // The engine turns about Z, then X, then Y.
    public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Degree, x * Degree, z * Degree));

    // The world matrix of System.Numerics looks along -Z, the engine's rotations along +Z.
    public static Quaternion LookRotation(Vector3 forward) => new Quaternion(N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(N.Vector3.Zero, -forward.Numeric, N.Vector3.UnitY)));

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.value * b.value);
    public static Vector3 operator *(Quaternion rotation, Vector3 point) => new Vector3(N.Vector3.Transform(point.Numeric, rotation.value));
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

    public static Color white => new Color(1, 1, 1);

    public static Color Lerp(Color from, Color to, float t)
    {
        t = Math.Clamp(t, 0, 1);
        return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
    }
}
