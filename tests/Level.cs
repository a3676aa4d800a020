using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's stand-in keeps one scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the example's race level in an empty scene, steps frames and reads the log.
public abstract class Level : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    protected readonly NitroController player, rival;
    protected readonly SimpleVehicle car;

    protected Level()
    {
        Application.Quit();
        Console.SetOut(log);
        Program.BuildLevel();
        (player, rival, car) = (Program.player, Program.rival, Program.player.playerCar);
    }

    public void Dispose() => Application.Quit();

    protected static void Run(float seconds)
    {
        for (float time = 0; time < seconds; time += 0.125f)
            Engine.Step(0.125f);
    }

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 0.001f, "expected " + expected + ", got " + actual);
}

// Stands for the parts of the game that listen to notifications.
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
}
