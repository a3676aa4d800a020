// Stand-in for the Unity engine's objects, components, transforms and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public class Object
{
    private static int lastId;
    private readonly int id = ++lastId;
    internal bool destroyed;

    public string name { get; set; }

    public int GetInstanceID() => id;

    /// <summary>
    /// Destroy, DestroyImmediate and DontDestroyOnLoad take GameObjects only, and a component fails
    /// the cast and throws. Unity's Destroy would remove just that component, and its
    /// DontDestroyOnLoad would keep the component's object.
    /// </summary>
    public static void Destroy(Object obj) => Engine.pending.Add((GameObject)obj);

    public static void DestroyImmediate(Object obj) => Engine.DestroyNow((GameObject)obj);

    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

    public static Object Instantiate(Object original)
    {
        var map = new Dictionary<Object, Object>();
        var source = (GameObject)original;
        GameObject copy = Engine.Copy(source, null, map);
        // Every instance field, private ones included, is copied from each component, unlike
        // Unity, which copies only serialized fields.
        foreach (KeyValuePair<Object, Object> pair in map)
            for (Type type = pair.Key.GetType(); pair.Key is not (GameObject or Transform) && type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(pair.Value, Engine.Remap(field.GetValue(pair.Key), map));
        copy.name = source.name + "(Clone)";
        copy.SetActive(source.activeSelf);
        return copy;
    }

    // As in Unity, a destroyed object equals null.
    public static bool operator ==(Object x, Object y)
    {
        bool xNull = (object)x == null || x.destroyed, yNull = (object)y == null || y.destroyed;
        return xNull || yNull ? xNull == yNull : ReferenceEquals(x, y);
    }

    public static bool operator !=(Object x, Object y) => !(x == y);

    public static implicit operator bool(Object obj) => obj != null;
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool active = true, kept;
    public string tag = "Untagged";

    public GameObject(string name)
    {
        this.name = name;
        Engine.objects.Add(this);
        transform = new Transform { gameObject = this };
        components.Add(transform);
    }

    public Transform transform { get; }
    public bool activeSelf => active;
    public bool activeInHierarchy => active && parentActive;
    private bool parentActive => transform.parent == null || transform.parent.gameObject.activeInHierarchy;
    public Renderer renderer => GetComponent<Renderer>();

    public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

    internal Component Attach(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        if (activeInHierarchy)
            Engine.Enable(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => (T)components.Find(component => component is T);

    public bool CompareTag(string tag) => this.tag == tag;

    public void SetActive(bool value)
    {
        if (active == value)
            return;
        active = value;
        if (parentActive)
            Engine.Activate(this, value);
    }

    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        bool received = false;
        foreach (Component component in components.ToArray())
            received |= Engine.Call(component, methodName, value);
        if (!received && options == SendMessageOptions.RequireReceiver)
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }

    public static GameObject Find(string name) => Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
}

public class Component : Object
{
    internal bool awoken, started;

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    internal readonly List<Transform> children = new List<Transform>();
    private Transform parentTransform;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    /// <summary>
    /// A plain world position that children do not follow, unlike Unity, where moving a parent
    /// moves its children.
    /// </summary>
    public Vector3 position;

    public Transform parent
    {
        get => parentTransform;
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    public Vector3 forward => rotation * new Vector3(0, 0, 1);

    public Transform FindChild(string name) => children.Find(child => child.gameObject.name == name);

    public Vector3 TransformPoint(Vector3 point) => position + rotation * point;

    // Turns by yaw and pitch, so the world up is always Vector3.up, the only one the scripts pass.
    public void LookAt(Transform target, Vector3 worldUp)
    {
        Vector3 direction = (target.position - position).normalized;
        rotation = Quaternion.Euler((float)(-Math.Asin(direction.y) * 180 / Math.PI), (float)(Math.Atan2(direction.x, direction.z) * 180 / Math.PI), 0);
    }
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(string methodName) =>
        Engine.Run(new Engine.Routine(this, methodName, (System.Collections.IEnumerator)Engine.Method(this, methodName).Invoke(this, null)));

    public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(routine => routine.owner == this && routine.name == methodName);
}
