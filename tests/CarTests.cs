using UnityEngine;
using Xunit;

public class CarEffectsTests : Level
{
    readonly CarEffects effects;
    readonly CarHealth health;
    readonly GameObject shield;

    public CarEffectsTests()
    {
        GameObject car = Make("Car");
        health = car.AddComponent<CarHealth>();
        effects = car.AddComponent<CarEffects>();
        effects.isPlayer = true;
        effects.shieldTime = 1;
        shield = Make("ShieldEffect", Make("Effects", car.transform).transform);
        Engine.Step(0.125f);
    }

    [Fact]
    public void ShieldProtectsForShieldTimeAndRespawnEndsIt()
    {
        Receiver hud = Receiver.Observing("PlayerShieldActivated");
        Assert.False(shield.activeSelf);
        effects.EnergyShieldActivated();
        Assert.True(shield.activeSelf && health.invulnerable);
        Assert.Equal(new[] { "PlayerShieldActivated" }, hud.heard);
        Run(1);
        Assert.False(shield.activeSelf || health.invulnerable);
        effects.EnergyShieldActivated();
        effects.gameObject.SendMessage("OnRespawn");
        Assert.False(shield.activeSelf || health.invulnerable);
    }

    [Fact]
    public void RenewedShieldLastsAFullShieldTime()
    {
        effects.EnergyShieldActivated();
        Run(0.5f);
        effects.EnergyShieldActivated();
        Run(0.75f);
        Assert.True(health.invulnerable);
        Run(0.25f);
        Assert.False(health.invulnerable);
    }
}

public class FreezeEffectTests : Level
{
    readonly SimpleVehicle car;
    readonly FreezeEffect freeze;
    readonly Receiver hud;

    public FreezeEffectTests()
    {
        GameObject trail = Make("SnowTrail"), tap = Make("SnowTap");
        trail.SetActive(false);
        tap.SetActive(false);
        trail.AddComponent<ParticleEmitter>();
        tap.AddComponent<ParticleEmitter>();
        Make("Pool").AddComponent<ObjectPool>().objectPrefabs = new[] { trail, tap };
        car = Make("Car").AddComponent<SimpleVehicle>();
        car.ControlledByPlayer = true;
        car.maxSpeed = 40;
        car.acceleration = 1000;
        freeze = car.gameObject.AddComponent<FreezeEffect>();
        freeze.ice = Make("Ice", car.transform);
        hud = Receiver.Observing("PlayerFrozen", "PlayerFrozenTap", "PlayerUnfrozen");
        Engine.Step(0.125f);
    }

    [Fact]
    public void FreezeSlowsTheCarUntilItsTimeRunsOut()
    {
        freeze.FreezeForSeconds(1);
        GameObject trail = car.transform.FindChild("SnowTrail").gameObject;
        Assert.True(freeze.ice.activeSelf && trail.GetComponent<ParticleEmitter>().emit && car.transform.FindChild("SnowTap"));
        Run(0.5f);
        Assert.Equal(10, car.carSpeed);
        Run(0.5f);
        Assert.Equal(1.0f, car.fakeSlowDownCoeff);
        Assert.False(freeze.ice.activeSelf || trail.activeSelf || car.transform.FindChild("SnowTrail"));
        Assert.Same(trail, ObjectPool.instance.GetObjectForType("SnowTrail", true));
        Assert.Equal(new[] { "PlayerFrozen", "PlayerUnfrozen" }, hud.heard);
    }

    [Fact]
    public void TapsShortenTheFreezeAndASecondFreezeIsIgnored()
    {
        freeze.FreezeForSeconds(3);
        freeze.FreezeForSeconds(30);
        // Each of the six taps that 3 s allow takes 0.5 s off.
        for (int tap = 0; tap < 4; tap++)
            freeze.Touched();
        Assert.Equal(4, car.transform.FindChild("SnowTap").GetComponent<ParticleEmitter>().particleCount);
        Run(1);
        Assert.Equal(1.0f, car.fakeSlowDownCoeff);
        Assert.Equal(6, hud.heard.Count);
    }

    [Fact]
    public void RespawnEndsTheFreezeAtOnce()
    {
        freeze.FreezeForSeconds(3);
        car.gameObject.SendMessage("OnRespawn");
        Assert.Equal(1.0f, car.fakeSlowDownCoeff);
        Assert.False(freeze.ice.activeSelf);
        Run(3);
        Assert.Equal(new[] { "PlayerFrozen", "PlayerUnfrozen" }, hud.heard);
    }

    [Fact]
    public void OtherCarsGetNoTapsNorNotificationsAndACarlessEffectLogsAnError()
    {
        car.ControlledByPlayer = false;
        freeze.touchesCount = 1;
        freeze.FreezeForSeconds(1);
        freeze.Touched();
        Assert.False(car.transform.FindChild("SnowTap"));
        Run(0.5f);
        Assert.Equal(0.25f, car.fakeSlowDownCoeff);
        Assert.Empty(hud.heard);
        Make("Crate").AddComponent<FreezeEffect>();
        Engine.Step(0.125f);
        Assert.Equal("Error: FreezeEffect: can't find SimpleVehicle", log.ToString().Trim());
    }
}

public class NitroControllerTests : Level
{
    static NitroController Car(bool player)
    {
        var car = Make("Car").AddComponent<SimpleVehicle>();
        var nitro = car.gameObject.AddComponent<NitroController>();
        nitro.playerCar = car;
        nitro.isPlayer = car.ControlledByPlayer = player;
        nitro.indicator = Make("Gauge").AddComponent<UISlider>();
        nitro.motionBlur = Make("Camera").AddComponent<Easyflow>();
        return nitro;
    }

    [Fact]
    public void HoldingNitroDrainsTheGaugeAndBoostsTheCar()
    {
        NitroController nitro = Car(true);
        nitro.OnNitroPress();
        Run(1);
        Assert.Equal(0.5f, nitro.currentValue, 3);
        Assert.Equal(2.5f, nitro.playerCar.dragCoeffMultiplayer);
        Assert.Equal(0.5f, nitro.motionBlur.MotionScale);
        // The boost reaches the car from the second physics step on: 1.25 then 3.125 a step.
        Assert.Equal(1.25f + 7 * 3.125f, nitro.playerCar.carSpeed, 3);
        nitro.OnNitroRelease();
        Run(1);
        Assert.Equal(0.6f, nitro.currentValue, 3);
        Assert.Equal(1.0f, nitro.playerCar.dragCoeffMultiplayer);
        Assert.Equal(0.0f, nitro.motionBlur.MotionScale);
    }

    [Fact]
    public void NitroButtonLightsThePlayersTrailUntilReleasedAbortedRestartedOrRespawned()
    {
        NitroController nitro = Car(true);
        var light = Make("TrailLight", nitro.transform).AddComponent<TrailLight>();
        light.flare = Make("Flare", light.transform).AddComponent<Renderer>();
        light.trail = light.gameObject.AddComponent<TrailRenderer>();
        Engine.Step(0.125f);
        Assert.False(light.flare.enabled || light.trail.enabled);
        System.Action[] ends =
        {
            nitro.OnNitroRelease, () => NotificationCenter.DefaultCenter.PostNotification(nitro, "PlayerNitroAborted"),
            () => light.gameObject.SendMessage("OnRestart"), () => light.gameObject.SendMessage("OnRespawn")
        };
        foreach (System.Action end in ends)
        {
            nitro.OnNitroPress();
            Run(0.5f);
            Assert.True(light.flare.enabled && light.trail.enabled);
            Assert.InRange(light.flare.transform.localScale.x, 0.5f, 1.0f);
            end();
            Assert.False(light.flare.enabled || light.trail.enabled);
        }
    }

    [Fact]
    public void AutoNitroRampsOtherCarsAndShowsThePlayerTheTimeLeft()
    {
        NitroController player = Car(true), rival = Car(false);
        player.AutoNitroStart();
        rival.AutoNitroStart();
        Run(0.75f);
        Assert.Equal(0.75f, player.indicator.sliderValue, 3);
        Assert.Equal(1.0f, player.playerCar.dragCoeffMultiplayer);
        Assert.Equal(1.0f + 2.5f * 0.5f, rival.playerCar.dragCoeffMultiplayer, 3);
        Run(0.75f);
        Assert.Equal(1.0f + 2.5f, rival.playerCar.dragCoeffMultiplayer, 3);
        Run(1.5f);
        Assert.Equal(1.0f, rival.playerCar.dragCoeffMultiplayer, 3);
    }
}

public class PooledEffectTests : Level
{
    [Fact]
    public void EffectPlaysEachTimeItLeavesThePoolThenGoesBackOrIsDestroyed()
    {
        var pool = Make("Pool").AddComponent<ObjectPool>();
        pool.objectPrefabs = new[] { Template("Sparks", true), Template("Smoke", false) };
        GameObject sparks = pool.GetObjectForType("Sparks", false), smoke = pool.GetObjectForType("Smoke", false);
        var emitter = sparks.GetComponent<ParticleEmitter>();
        Assert.Equal(1, emitter.particleCount);
        Assert.True(sparks.GetComponent<AudioSource>().isPlaying);
        Run(1.5f);
        Assert.False(sparks.activeSelf || smoke);
        Assert.Equal(0, emitter.particleCount);
        Assert.Same(sparks, pool.GetObjectForType("Sparks", true));
        Assert.Equal(1, emitter.particleCount);
    }

    static GameObject Template(string name, bool poolAfterComplete)
    {
        GameObject template = Make(name);
        template.SetActive(false);
        var effect = template.AddComponent<PooledEffect>();
        effect.emitters = new[] { template.AddComponent<ParticleEmitter>() };
        effect.audioSource = template.AddComponent<AudioSource>();
        effect.poolAfterComplete = poolAfterComplete;
        return template;
    }
}
