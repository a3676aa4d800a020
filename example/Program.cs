// The host's part: builds a race level, steps frames and delivers what the rest of the game would.
using UnityEngine;

public class RaceJudge : MonoBehaviour
{
    /// <summary>
    /// Private is enough here, since Engine.Call looks up message receivers with NonPublic binding
    /// flags.
    /// </summary>
    void OnFinishColliderCollision(GameObject vehicle) => Debug.Log("Finished: " + vehicle.name);
}

public static class Program
{
    /// <summary>
    /// BuildLevel sets these, and its second call sets them again, so after the reload they point
    /// at the new cars.
    /// </summary>
    public static NitroController player, rival;

    /// <summary>
    /// Each new GameObject starts active and registers itself with Engine. With no parent it is a
    /// root object, which LoadLevel destroys unless it is kept.
    /// </summary>
    static GameObject Make(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// Gives a car the Vehicle tag, a plain Collider and a NitroController wired to its
    /// SimpleVehicle. The chained assignment gives both scripts the same isPlayer value.
    /// </summary>
    static NitroController Car(string name, bool isPlayer)
    {
        GameObject car = Make(name);
        car.tag = "Vehicle";
        car.AddComponent<Collider>();
        var nitro = car.AddComponent<NitroController>();
        nitro.playerCar = car.AddComponent<SimpleVehicle>();
        nitro.isPlayer = nitro.playerCar.ControlledByPlayer = isPlayer;
        return nitro;
    }

    /// <summary>
    /// The template is deactivated before any component is added, so Attach runs no Awake or
    /// OnEnable on it. The pool activates the copies it hands out instead.
    /// </summary>
    static GameObject Template(string name)
    {
        GameObject template = Make(name);
        template.SetActive(false);
        template.AddComponent<ParticleEmitter>();
        return template;
    }

    public static void BuildLevel()
    {
        GameObject camera = Make("Main Camera");
        // The MainCamera tag is what lets Camera.mainCamera, which looks for an active object with
        // that tag and a Camera, find this object.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 5, -10);
        player = Car("Player", true);
        rival = Car("Rival", false);
        GameObject car = player.gameObject;
        car.AddComponent<CarHealth>();
        var effects = car.AddComponent<CarEffects>();
        effects.isPlayer = true;
        effects.shieldTime = 3;
        // The shield sits two levels deep, Effects then ShieldEffect, which is the path the tests
        // follow with FindChild.
        GameObject shield = Make("ShieldEffect", Make("Effects", car.transform).transform);
        shield.AddComponent<Renderer>();
        var animation = shield.AddComponent<ShieldAnimation>();
        animation.iShield = shield;
        animation.iSpeed = 4;
        (car.AddComponent<FreezeEffect>().ice = Make("Ice", car.transform)).SetActive(false);
        // The gauge is its own root object, not a child of the car.
        player.indicator = Make("Nitro Gauge").AddComponent<UISlider>();
        player.motionBlur = camera.AddComponent<Easyflow>();
        var light = Make("Trail Light", car.transform).AddComponent<TrailLight>();
        light.flare = Make("Flare", light.transform).AddComponent<Renderer>();
        // The trail sits on the light object itself, while the flare is a child with its own
        // Renderer. Because TrailRenderer derives from Renderer, GetComponent<Renderer> on the
        // light object returns the trail.
        light.trail = light.gameObject.AddComponent<TrailRenderer>();
        GameObject wheels = Make("Wheels", car.transform);
        // Each wheel's collider is a direct child of the car named Collider plus the side, which
        // is how frame 100 finds ColliderFL by name.
        foreach (string side in new[] { "FL", "FR", "RL", "RR" })
        {
            var wheel = Make("Wheel" + side, wheels.transform).AddComponent<Wheel>();
            wheel.CorrespondingCollider = Make("Collider" + side, car.transform).AddComponent<WheelCollider>();
            wheel.slideEmitter = wheel.gameObject.AddComponent<ParticleEmitter>();
        }
        // FinishCollider reports to the Race object, so its finish message lands on RaceJudge.
        Make("Finish").AddComponent<FinishCollider>().finishMessageReceiver = Make("Race").AddComponent<RaceJudge>().gameObject;
        GameObject sparks = Template("Sparks");
        var effect = sparks.AddComponent<PooledEffect>();
        // The array points at the template's own emitter. Instantiate remaps Object arrays through
        // its copy map, so each copy's array holds that copy's emitter instead.
        effect.emitters = new[] { sparks.GetComponent<ParticleEmitter>() };
        effect.audioSource = sparks.AddComponent<AudioSource>();
        // Templates are matched by name, so these names are the ones that GetObjectForType callers
        // must pass.
        Make("Pool").AddComponent<ObjectPool>().objectPrefabs = new[] { Template("SnowTrail"), Template("SnowTap"), sparks };
        var signal = Make("Signal Light").AddComponent<SignalLight>();
        signal.flashRenderer = signal.gameObject.AddComponent<Renderer>();
        signal.delay = 0.5f;
        signal.blinkPeriod = 0.25f;
        Make("Billboard").AddComponent<CameraFacingBillboard>();
        Make("Checker").AddComponent<CheckID>();
        // The Music object made here is the one whose instance Main compares after the reload.
        Make("Common").AddComponent<EternalCommonObjects>();
        Make("UI").AddComponent<EternalCommonUIObjects>();
        Make("Music").AddComponent<EternalMusicSource>();
        Make("Settings").AddComponent<EternalObject>();
    }

    public static void Main()
    {
        BuildLevel();
        var freeze = player.GetComponent<FreezeEffect>();
        // 160 frames of 0.05 s make 8 s. Each event runs just after its frame's step, so frame 10
        // falls at 0.5 s and frame 140 at 7 s.
        for (int frame = 1; frame <= 160; frame++)
        {
            Engine.Step(0.05f);
            switch (frame)
            {
                case 10: player.OnNitroPress(); break;
                case 20: rival.AutoNitroStart(); break;
                case 30: player.OnNitroRelease(); break;
                case 40: player.GetComponent<CarEffects>().EnergyShieldActivated(); break;
                case 60: freeze.FreezeForSeconds(3); break;
                case 70: case 80: freeze.Touched(); break;
                // Nothing is pooled yet, so this makes a new copy of the Sparks template and
                // activates it.
                case 90: ObjectPool.instance.GetObjectForType("Sparks", false); break;
                // From here on, this WheelCollider's GetGroundHit hands out a slip of 5.
                case 100: GameObject.Find("ColliderFL").GetComponent<WheelCollider>().groundHit.sidewaysSlip = 5; break;
                // Delivers the trigger as a message, with the player's Collider as its argument.
                case 140: GameObject.Find("Finish").SendMessage("OnTriggerEnter", player.GetComponent<Collider>()); break;
            }
            // Every 20 frames, which is once a second from 1 s to 8 s.
            if (frame % 20 == 0)
                Debug.Log(string.Format("{0:F0} s: speed {1:F1}, nitro {2:F2}, shield {3}, frozen {4}", Time.time,
                    player.playerCar.carSpeed, player.currentValue, player.GetComponent<CarHealth>().invulnerable, freeze.ice.activeSelf));
        }
        // Saved before the reload so the same reference can be compared afterwards.
        GameObject music = EternalMusicSource.instance;
        // Destroys every root object that is not marked kept, children included; the level name
        // plays no part.
        Application.LoadLevel("Race");
        BuildLevel();
        // One step so that Start runs on the rebuilt level's components.
        Engine.Step(0.05f);
        Debug.Log("Level loaded again; first music source kept: " + (EternalMusicSource.instance == music));
        // Sends OnApplicationQuit to every object, destroys them all and resets Time.time to 0.
        Application.Quit();
    }
}
