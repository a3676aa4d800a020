using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's stand-in keeps one scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its level in an empty scene, steps frames and reads what the scripts log.
/// </summary>
public abstract class Level : IDisposable
{
    protected readonly StringWriter log = new StringWriter();

    protected Level()
    {
        Application.Quit();
        Console.SetOut(log);
    }

    public void Dispose() => Application.Quit();

    protected static void Run(float seconds)
    {
        for (float time = 0; time < seconds; time += 0.125f)
            Engine.Step(0.125f);
    }

    protected static GameObject Make(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    protected static GameObject MainCamera(Vector3 position)
    {
        GameObject camera = Make("Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = position;
        return camera;
    }

    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 0.001f, "expected " + expected + ", got " + actual);
}

/// <summary>
/// Stands for the parts of the game that listen: it records the messages it gets.
/// </summary>
public class Receiver : MonoBehaviour
{
    public readonly List<string> heard = new List<string>();

    public static Receiver Observing(params string[] names)
    {
        var receiver = new GameObject("Hud").AddComponent<Receiver>();
        foreach (string name in names)
            NotificationCenter.DefaultCenter.AddObserver(receiver, name);
        return receiver;
    }

    void PlayerShieldActivated() => heard.Add("PlayerShieldActivated");
    void PlayerFrozen() => heard.Add("PlayerFrozen");
    void PlayerFrozenTap() => heard.Add("PlayerFrozenTap");
    void PlayerUnfrozen() => heard.Add("PlayerUnfrozen");
    void OnFinishColliderCollision(GameObject vehicle) => heard.Add("Finish " + vehicle.name);
}
