/*
 * Checks the car scripts on the level that CarTests inherits. Each test calls a script's entry
 * point or sends a message, advances time with Engine.Step or Run, and asserts on the fields and
 * objects that result. Receiver.Observing collects the notification names the player's scripts
 * post, so a test can compare the exact sequence heard. Several tests first take one 0.125 s step
 * so that components not yet started run Start before anything is checked.
 */
using UnityEngine;
using Xunit;

public class CarTests : Level
{
    [Fact]
    public void ShieldLastsAFullShieldTimeEvenWhenRenewedAndRespawnEndsIt()
    {
        var effects = player.GetComponent<CarEffects>();
        var health = player.GetComponent<CarHealth>();
        GameObject shield = player.transform.FindChild("Effects").FindChild("ShieldEffect").gameObject;
        Receiver hud = Receiver.Observing("PlayerShieldActivated");
        Engine.Step(0.125f);
        Assert.False(shield.activeSelf);
        effects.EnergyShieldActivated();
        Assert.True(shield.activeSelf && health.invulnerable);
        Assert.Equal(["PlayerShieldActivated"], hud.heard);
        // The shield is renewed 1 s into the first one.
        Run(1);
        effects.EnergyShieldActivated();
        // At 3.75 s after the first activation the shield still holds, so the renewal restarted
        // the full 3 s.
        Run(effects.shieldTime - 0.25f);
        Assert.True(health.invulnerable);
        // Exactly 3 s after the renewal, it ends.
        Run(0.25f);
        Assert.False(shield.activeSelf || health.invulnerable);
        effects.EnergyShieldActivated();
        // A respawn ends a fresh shield at once, without waiting for its time.
        player.gameObject.SendMessage("OnRespawn");
        Assert.False(shield.activeSelf || health.invulnerable);
    }

    [Fact]
    public void FreezeSlowsTheCarTapsShortenItAndItEndsWithItsTimeOrARespawn()
    {
        var freeze = player.GetComponent<FreezeEffect>();
        Receiver hud = Receiver.Observing("PlayerFrozen", "PlayerFrozenTap", "PlayerUnfrozen");
        // Speed reaches its target within one step, so the check after half a second sees the
        // frozen target rather than a ramp.
        car.acceleration = 1000;
        Engine.Step(0.125f);
        freeze.FreezeForSeconds(3);
        freeze.FreezeForSeconds(30);
        GameObject trail = player.transform.FindChild("SnowTrail").gameObject;
        Assert.True(freeze.ice.activeSelf && trail.GetComponent<ParticleEmitter>().emit);
        // Each of the six taps that 3 s allow takes 0.5 s off; the second freeze is ignored.
        for (int tap = 0; tap < 4; tap++)
            freeze.Touched();
        Assert.Equal(4, player.transform.FindChild("SnowTap").GetComponent<ParticleEmitter>().particleCount);
        // Four taps take 2 s off the 3 s, leaving 1 s. Half of it passes here, with the target
        // speed at a quarter of maxSpeed.
        Run(0.5f);
        Assert.Equal(car.maxSpeed * 0.25f, car.carSpeed);
        // The remaining 0.5 s ends the freeze and restores the coefficient.
        Run(0.5f);
        Assert.Equal(1.0f, car.fakeSlowDownCoeff);
        // The SnowTrail has left the car: it is inactive and no longer a child, so FindChild gives
        // null, which the implicit bool turns false.
        Assert.False(freeze.ice.activeSelf || trail.activeSelf || player.transform.FindChild("SnowTrail"));
        // Asking with onlyPooled returns that same trail, which shows it was handed back to the
        // pool.
        Assert.Same(trail, ObjectPool.instance.GetObjectForType("SnowTrail", true));
        freeze.FreezeForSeconds(3);
        // A respawn right after a new freeze undoes it at once.
        player.gameObject.SendMessage("OnRespawn");
        Assert.Equal(1.0f, car.fakeSlowDownCoeff);
        // That freeze's 3 s run out with no further notice, since the expected list has exactly
        // one PlayerUnfrozen per freeze.
        Run(3);
        string[] taps = { "PlayerFrozenTap", "PlayerFrozenTap", "PlayerFrozenTap", "PlayerFrozenTap" };
        Assert.Equal(["PlayerFrozen", .. taps, "PlayerUnfrozen", "PlayerFrozen", "PlayerUnfrozen"], hud.heard);
    }

    [Fact]
    public void OtherCarsGetNoTapsNorNotificationsAndACarlessFreezeLogsAnError()
    {
        // The rival is not the player, so this freeze should post nothing and spawn no taps.
        var freeze = rival.gameObject.AddComponent<FreezeEffect>();
        Receiver hud = Receiver.Observing("PlayerFrozen", "PlayerFrozenTap", "PlayerUnfrozen");
        // This object has no SimpleVehicle, and its error is expected in the log once the step has
        // run.
        new GameObject("Crate").AddComponent<FreezeEffect>();
        Engine.Step(0.125f);
        Assert.Contains("Error: FreezeEffect: can't find SimpleVehicle", log.ToString());
        // With one tap allowed, a missing SnowTap shows that taps are refused for a non-player
        // car.
        freeze.touchesCount = 1;
        freeze.FreezeForSeconds(1);
        freeze.Touched();
        Assert.False(rival.transform.FindChild("SnowTap"));
        Run(0.5f);
        // Halfway through the 1 s freeze, the rival's coefficient is 0.25.
        Assert.Equal(0.25f, rival.playerCar.fakeSlowDownCoeff);
        Assert.Empty(hud.heard);
    }

    [Fact]
    public void HoldingNitroDrainsTheGaugeAndBoostsTheCar()
    {
        player.OnNitroPress();
        Run(1);
        // A full gauge loses 0.5 a second, leaving 0.5 after 1 s. The speed check below counts
        // eight steps in Run(1), so each step is 0.125 s: the default acceleration 10 × 0.125
        // gives 1.25, and 3.125 means a multiplier of 2.5.
        Assert.Equal(0.5f, player.currentValue, 3);
        Assert.Equal(0.5f, player.motionBlur.MotionScale);
        // The car gains 1.25 in the first step, before the boost is set, then 3.125 a step.
        Assert.Equal(1.25f + 7 * 3.125f, car.carSpeed, 3);
        player.OnNitroRelease();
        Run(1);
        // After release the gauge refills 0.1 in 1 s, from 0.5 to 0.6, and both the boost and the
        // blur are off.
        Assert.Equal(0.6f, player.currentValue, 3);
        Assert.Equal(1.0f, car.dragCoeffMultiplayer);
        Assert.Equal(0.0f, player.motionBlur.MotionScale);
        // An empty gauge ends the boost while the button is still held.
        player.OnNitroPress();
        // At 0.5 a second, 0.6 runs out at 1.2 s, inside the 1.5 s.
        Run(1.5f);
        Assert.Equal((0.0f, 1.0f, 0.0f), (player.currentValue, car.dragCoeffMultiplayer, player.motionBlur.MotionScale));
    }

    [Fact]
    public void NitroButtonLightsThePlayersTrailUntilReleasedAbortedRestartedOrRespawned()
    {
        var light = player.transform.FindChild("Trail Light").GetComponent<TrailLight>();
        Engine.Step(0.125f);
        Assert.False(light.flare.enabled || light.trail.enabled);
        // Four ways to end the light, tried in turn, each after a fresh press and 0.5 s of boost.
        System.Action[] ends =
        {
            player.OnNitroRelease, () => Run(1.5f) /* empties the gauge */,
            () => light.gameObject.SendMessage("OnRestart"), () => light.gameObject.SendMessage("OnRespawn")
        };
        foreach (System.Action end in ends)
        {
            player.OnNitroPress();
            Run(0.5f);
            Assert.True(light.flare.enabled && light.trail.enabled);
            // While lit, the flare's scale stays between 0.5 and 1.
            Assert.InRange(light.flare.transform.localScale.x, 0.5f, 1.0f);
            end();
            Assert.False(light.flare.enabled || light.trail.enabled);
        }
    }

    [Fact]
    public void AutoNitroRampsOtherCarsAndShowsThePlayerTheTimeLeft()
    {
        // For the player the boost shows only on the slider. After 0.75 s it reads 0.75, which is
        // 1 − 0.75 / 3, and the car's multiplier stays 1.
        player.AutoNitroStart();
        rival.AutoNitroStart();
        Run(0.75f);
        Assert.Equal(0.75f, player.indicator.sliderValue, 3);
        Assert.Equal(1.0f, car.dragCoeffMultiplayer);
        // The rival's multiplier climbs 2.5 above 1 over 1.5 s: halfway at 0.75 s and full at 1.5
        // s.
        Assert.Equal(1.0f + 2.5f * 0.5f, rival.playerCar.dragCoeffMultiplayer, 3);
        Run(0.75f);
        Assert.Equal(1.0f + 2.5f, rival.playerCar.dragCoeffMultiplayer, 3);
        Run(1.5f);
        // By the 3 s mark the rival's multiplier is back to 1.
        Assert.Equal(1.0f, rival.playerCar.dragCoeffMultiplayer, 3);
    }

    [Fact]
    public void EffectPlaysEachTimeItLeavesThePoolThenGoesBackOrIsDestroyed()
    {
        // A new copy, activated on the way out, plays at once: one particle is emitted and the
        // sound starts.
        GameObject sparks = ObjectPool.instance.GetObjectForType("Sparks", false);
        var emitter = sparks.GetComponent<ParticleEmitter>();
        Assert.Equal(1, emitter.particleCount);
        Assert.True(sparks.GetComponent<AudioSource>().isPlaying);
        // Within 1.5 s the effect has returned itself to the pool, inactive and with its particles
        // cleared.
        Run(1.5f);
        Assert.False(sparks.activeSelf);
        Assert.Equal(0, emitter.particleCount);
        // onlyPooled hands back the same object, and reactivating it plays it again.
        Assert.Same(sparks, ObjectPool.instance.GetObjectForType("Sparks", true));
        Assert.Equal(1, emitter.particleCount);
        sparks.GetComponent<PooledEffect>().poolAfterComplete = false;
        Run(1.5f);
        // With pooling off the effect is destroyed instead, and a destroyed object tests false.
        Assert.False(sparks);
    }
}
