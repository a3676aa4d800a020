// Stand-in for the Unity engine's built-in components: each only keeps the state that is set on it.
using System.Collections.Generic;

namespace UnityEngine;

public class Camera : Component
{
    public static Camera mainCamera =>
        Engine.objects.Find(go => go.activeInHierarchy && go.CompareTag("MainCamera") && go.GetComponent<Camera>())?.GetComponent<Camera>();
}

public class Collider : Component { }

public struct WheelHit
{
    public float sidewaysSlip;
}

public class WheelCollider : Collider
{
    public Vector3 center;
    public float steerAngle, rpm;
    public WheelHit groundHit;

    /// <summary>
    /// Always returns true with the hand-set groundHit, unlike Unity, which returns false when the
    /// wheel is not touching the ground.
    /// </summary>
    public bool GetGroundHit(out WheelHit hit)
    {
        hit = groundHit;
        return true;
    }
}

public class Material
{
    private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

    public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
    public float GetFloat(string propertyName) => floats.GetValueOrDefault(propertyName);
}

public class Renderer : Component
{
    public bool enabled = true;
    public Material material = new Material();
}

public class TrailRenderer : Renderer { }

public class ParticleEmitter : Component
{
    public bool emit;

    public int particleCount { get; private set; }

    public void Emit() => particleCount++;
    public void ClearParticles() => particleCount = 0;
}

public class AudioSource : Component
{
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;
}
