/*
 * Each test derives from Level, so it starts from a freshly built race level with console output
 * captured in log, and then compares log text, transforms or renderer state. Tests drive objects
 * by stepping the engine in 0.125 s frames or by sending Unity messages such as OnDrawGizmos and
 * OnTriggerEnter directly to scene objects.
 */
using System;
using UnityEngine;
using Xunit;

public class SceneTests : Level
{
    [Fact]
    public void BillboardFacesTheMainCameraAndDrawsItsGizmoWhenAsked()
    {
        var billboard = Find<CameraFacingBillboard>("Billboard");
        Engine.Step(0.125f);
        Near((Camera.mainCamera.transform.position - billboard.transform.position).normalized, billboard.transform.forward);
        // Clearing drops whatever the first frame logged, so only the two gizmo calls are
        // compared.
        log.GetStringBuilder().Clear();
        billboard.gameObject.SendMessage("OnDrawGizmos");
        billboard.drawGizmo = false;
        billboard.gameObject.SendMessage("OnDrawGizmos");
        // Only one cube is expected, because the second call, with drawGizmo false, draws nothing.
        Assert.Equal("Gizmos.DrawCube (0.0, 0.0, 0.0) (5.0, 5.0, 5.0) RGBA(1.000, 0.000, 1.000, 1.000)", log.ToString().Trim());
    }

    [Fact]
    public void CheckIDLogsTheObjectIdAsAnErrorAtStart()
    {
        Engine.Step(0.125f);
        // Trim removes the trailing newline, and the equality shows that nothing else logs during
        // the first frame.
        Assert.Equal("Error: CheckID " + GameObject.Find("Checker").GetInstanceID(), log.ToString().Trim());
    }

    [Fact]
    public void FirstEternalObjectsSurviveALevelLoadAndLaterCopiesRemoveThemselves()
    {
        // The level's own instances are captured before the load so that their survival can be
        // checked afterwards.
        GameObject[] first = Array.ConvertAll(new[] { "Common", "UI", "Music" }, GameObject.Find);
        Application.LoadLevel("Race");
        GameObject common = new GameObject("Common"), ui = new GameObject("UI"), music = new GameObject("Music");
        common.AddComponent<EternalCommonObjects>();
        ui.AddComponent<EternalCommonUIObjects>();
        music.AddComponent<EternalMusicSource>();
        // The common objects' copy goes at once, the UI's and the music's at the end of the frame.
        Assert.False(common);
        Assert.True(ui && music);
        Engine.Step(0.125f);
        Assert.False(ui || music);
        // Destroyed Unity objects convert to false, so these truth checks test destruction rather
        // than null references.
        Assert.All(first, go => Assert.True(go));
    }

    [Fact]
    public void EternalObjectKeepsTheFirstObjectOfItsName()
    {
        GameObject first = GameObject.Find("Settings"), later;
        // The step before the load lets the scene's Settings object run a frame before the later
        // copy appears.
        Engine.Step(0.125f);
        Application.LoadLevel("Race");
        (later = new GameObject("Settings")).AddComponent<EternalObject>();
        Engine.Step(0.125f);
        Assert.True(first);
        Assert.False(later);
    }

    [Fact]
    public void FinishColliderPassesOnlyVehiclesToItsReceiverAndLogsWhenThereIsNone()
    {
        var finish = Find<FinishCollider>("Finish");
        // A bare collider logs nothing, and the player's collider yields the receiver's "Finished:
        // Player" line. Once the receiver is cleared, the same collider logs an error instead.
        finish.gameObject.SendMessage("OnTriggerEnter", new GameObject("Rock").AddComponent<Collider>());
        finish.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        finish.finishMessageReceiver = null;
        finish.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Assert.Equal("Finished: Player" + Environment.NewLine + "Error: There is no finish message receiver", log.ToString().Trim());
    }

    [Fact]
    public void ShieldStrengthSwingsWithTimeAndSpeed()
    {
        Engine.Step(0.125f);
        player.GetComponent<CarEffects>().EnergyShieldActivated();
        Run(1);
        GameObject shield = player.transform.FindChild("Effects").FindChild("ShieldEffect").gameObject;
        // One second after activation, the expected strength is 1.5 plus the sine of iSpeed,
        // compared to four decimal places.
        Assert.Equal(1.5f + Mathf.Sin(shield.GetComponent<ShieldAnimation>().iSpeed), shield.renderer.material.GetFloat("_Strength"), 4);
    }

    [Fact]
    public void SignalLightFacesTheCameraAndBlinksAfterItsDelay()
    {
        var light = Find<SignalLight>("Signal Light");
        // Run counts up by 0.125 while below its argument, so 0.5 steps four frames, 0.375 three
        // and 0.25 two.
        Run(0.5f);
        Near((Camera.mainCamera.transform.position - light.transform.position).normalized, light.transform.forward);
        // Its delay of 0.5 s and period of 0.25 s turn the flash on at 0.625 s, off at 0.875 s, on at 1.125 s.
        Assert.True(light.flashRenderer.enabled);
        Run(0.375f);
        Assert.False(light.flashRenderer.enabled);
        Run(0.25f);
        Assert.True(light.flashRenderer.enabled);
    }

    [Fact]
    public void WheelFollowsItsColliderAndSmokesWhenSliding()
    {
        var wheel = Find<Wheel>("WheelRR");
        WheelCollider collider = wheel.CorrespondingCollider;
        collider.transform.position = new Vector3(1, 0, 2);
        collider.center = new Vector3(0, -0.5f, 0);
        collider.steerAngle = 90;
        collider.rpm = 120;
        collider.groundHit.sidewaysSlip = 4;
        wheel.slipSmokeTime = 0.2f;
        Engine.Step(0.125f);
        // The wheel sits at the collider's position plus its center offset, and the 90 degree
        // steer turns its forward from +z to +x.
        Near(new Vector3(1, -0.5f, 2), wheel.transform.position);
        Near(new Vector3(1, 0, 0), wheel.transform.forward);
        // With these inputs, skidParam equals the sideways slip of 4.
        Assert.Equal(4, car.skidParam);
        // 120 rpm rolls the wheel 90 degrees in 0.125 s; smoke waits for slipSmokeTime.
        Engine.Step(0.125f);
        Near(new Vector3(0, -1, 0), wheel.transform.forward);
        Assert.Equal(1, wheel.slideEmitter.particleCount);
        collider.groundHit.sidewaysSlip = -2;
        Run(1);
        // A sideways slip of -2 held for eight more frames leaves the count at one.
        Assert.Equal(1, wheel.slideEmitter.particleCount);
    }
}
