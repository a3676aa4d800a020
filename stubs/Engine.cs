// Stand-in for the Unity engine's player loop: Engine.Step plays a frame; Application loads or quits.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
}

public class WaitForSeconds(float seconds)
{
    internal readonly float seconds = seconds;
}

public static class Application
{
    // The caller builds the next level.
    public static void LoadLevel(string name)
    {
        // The name is ignored. Unlike Unity, which loads that scene, this only destroys root
        // objects not marked by DontDestroyOnLoad.
        foreach (GameObject go in Engine.objects.ToArray())
            if (!go.kept && go.transform.parent == null)
                Engine.DestroyNow(go);
    }

    public static void Quit()
    {
        foreach (GameObject go in Engine.objects.ToArray())
            go.SendMessage("OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
        while (Engine.objects.Count > 0)
            Engine.DestroyNow(Engine.objects[0]);
        Time.time = 0;
    }
}

public static class Engine
{
    internal record Routine(MonoBehaviour owner, string name, IEnumerator steps)
    {
        internal float resumeAt;
    }

    internal static readonly List<GameObject> objects = new List<GameObject>(), pending = new List<GameObject>();
    internal static readonly List<Routine> routines = new List<Routine>();

    // Start, FixedUpdate, Update, the coroutines whose wait is over, LateUpdate, then the frame's Destroy calls.
    public static void Step(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        Broadcast("Start");
        // FixedUpdate runs exactly once per step, with deltaTime equal to the step. Unity instead
        // runs it at a fixed timestep, zero or more times per frame, with the fixed delta.
        Broadcast("FixedUpdate");
        Broadcast("Update");
        foreach (Routine routine in routines.ToArray())
            if (routines.Contains(routine) && Time.time >= routine.resumeAt)
                Resume(routine);
        Broadcast("LateUpdate");
        while (pending.Count > 0)
        {
            DestroyNow(pending[0]);
            pending.RemoveAt(0);
        }
    }

    private static void Broadcast(string method)
    {
        foreach (GameObject go in objects.ToArray())
            foreach (Component component in go.components.ToArray())
                if (!component.destroyed && go.activeInHierarchy && component.started == (method != "Start"))
                {
                    component.started = true;
                    Call(component, method);
                }
    }

    internal static MethodInfo Method(object target, string name) =>
        target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    internal static bool Call(Component component, string method, object value = null)
    {
        MethodInfo info = Method(component, method);
        info?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, info.GetParameters().Length == 0 ? null : new[] { value }, null);
        return info != null;
    }

    internal static void Enable(Component component)
    {
        if (!component.awoken)
        {
            component.awoken = true;
            Call(component, "Awake");
        }
        if (!component.destroyed)
            Call(component, "OnEnable");
    }

    internal static void Activate(GameObject go, bool value)
    {
        foreach (Component component in go.components.ToArray())
            if (value && !component.destroyed)
                Enable(component);
            else if (!value)
            {
                routines.RemoveAll(routine => routine.owner == component);
                Call(component, "OnDisable");
            }
        foreach (Transform child in go.transform.children.ToArray())
            if (child.gameObject.activeSelf)
                Activate(child.gameObject, value);
    }

    internal static void Run(Routine routine)
    {
        routines.Add(routine);
        Resume(routine);
    }

    private static void Resume(Routine routine)
    {
        if (!routine.steps.MoveNext())
            routines.Remove(routine);
        else
            routine.resumeAt = Time.time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
    }

    internal static void DestroyNow(GameObject go)
    {
        if (go == null)
            return;
        foreach (Transform child in go.transform.children.ToArray())
            DestroyNow(child.gameObject);
        go.transform.parent = null;
        foreach (Component component in go.components)
        {
            routines.RemoveAll(routine => routine.owner == component);
            if (component.awoken)
                Call(component, "OnDestroy");
            component.destroyed = true;
        }
        go.destroyed = true;
        objects.Remove(go);
    }

    // Builds an inactive copy of the tree; Instantiate copies the fields and activates it.
    internal static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
    {
        var copy = new GameObject(source.name) { tag = source.tag, active = parent != null && source.activeSelf };
        copy.transform.parent = parent;
        copy.transform.position = source.transform.position;
        copy.transform.rotation = source.transform.rotation;
        copy.transform.localScale = source.transform.localScale;
        map[source] = copy;
        map[source.transform] = copy.transform;
        foreach (Component component in source.components)
            if (component is not Transform)
                map[component] = copy.Attach((Component)System.Activator.CreateInstance(component.GetType(), true));
        foreach (Transform child in source.transform.children)
            Copy(child.gameObject, copy.transform, map);
        return copy;
    }

    internal static object Remap(object value, Dictionary<Object, Object> map)
    {
        if (value is Object obj && map.TryGetValue(obj, out Object copy))
            return copy;
        if (value is not Object[] array)
            return value;
        array = (Object[])array.Clone();
        for (int i = 0; i < array.Length; i++)
            array[i] = (Object)Remap(array[i], map);
        return array;
    }
}
