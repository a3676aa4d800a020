using UnityEngine;
using Xunit;

public class SceneTests : Level
{
    [Fact]
    public void BillboardFacesTheMainCameraEachFrameAndDrawsItsGizmoWhenAsked()
    {
        GameObject camera = MainCamera(new Vector3(10, 0, 0));
        var billboard = Make("Billboard").AddComponent<CameraFacingBillboard>();
        Engine.Step(0.125f);
        Near(new Vector3(1, 0, 0), billboard.transform.forward);
        camera.transform.position = new Vector3(0, 0, -10);
        Engine.Step(0.125f);
        Near(new Vector3(0, 0, -1), billboard.transform.forward);
        billboard.gameObject.SendMessage("OnDrawGizmos");
        billboard.drawGizmo = false;
        billboard.gameObject.SendMessage("OnDrawGizmos");
        Assert.Equal("Gizmos.DrawCube (0.0, 0.0, 0.0) (5.0, 5.0, 5.0) RGBA(1.000, 0.000, 1.000, 1.000)", log.ToString().Trim());
    }

    [Fact]
    public void CheckIDLogsTheObjectIdAsAnErrorAtStart()
    {
        GameObject checkedObject = Make("Checked");
        checkedObject.AddComponent<CheckID>();
        Engine.Step(0.125f);
        Assert.Equal("Error: CheckID " + checkedObject.GetInstanceID(), log.ToString().Trim());
    }

    [Fact]
    public void FirstEternalObjectsSurviveALevelLoadAndLaterCopiesRemoveThemselves()
    {
        GameObject[] first = BuildLevel();
        Application.LoadLevel("Race");
        GameObject[] later = BuildLevel();
        // The common objects' copy goes at once, the UI's and the music's at the end of the frame.
        Assert.False(later[0]);
        Assert.True(later[1] && later[2]);
        Engine.Step(0.125f);
        Assert.False(later[1] || later[2]);
        Assert.All(first, go => Assert.True(go));
    }

    [Fact]
    public void EternalObjectKeepsTheFirstObjectOfItsName()
    {
        GameObject first = Make("Music"), later;
        first.AddComponent<EternalObject>();
        Engine.Step(0.125f);
        Application.LoadLevel("Race");
        (later = Make("Music")).AddComponent<EternalObject>();
        Engine.Step(0.125f);
        Assert.True(first);
        Assert.False(later);
    }

    static GameObject[] BuildLevel()
    {
        GameObject[] level = { Make("Common"), Make("UI"), Make("Music") };
        level[0].AddComponent<EternalCommonObjects>();
        level[1].AddComponent<EternalCommonUIObjects>();
        level[2].AddComponent<EternalMusicSource>();
        return level;
    }

    [Fact]
    public void FinishColliderPassesOnlyVehiclesToItsReceiverAndLogsWhenThereIsNone()
    {
        var finish = Make("Finish").AddComponent<FinishCollider>();
        GameObject car = Make("Car");
        car.tag = "Vehicle";
        Collider carCollider = car.AddComponent<Collider>(), rock = Make("Rock").AddComponent<Collider>();
        finish.gameObject.SendMessage("OnTriggerEnter", carCollider);
        Assert.Equal("Error: There is no finish message receiver", log.ToString().Trim());
        var judge = Make("Judge").AddComponent<Receiver>();
        finish.finishMessageReceiver = judge.gameObject;
        finish.gameObject.SendMessage("OnTriggerEnter", rock);
        finish.gameObject.SendMessage("OnTriggerEnter", carCollider);
        Assert.Equal(new[] { "Finish Car" }, judge.heard);
    }

    [Fact]
    public void ShieldStrengthSwingsWithTimeAndSpeed()
    {
        GameObject shield = Make("Shield");
        shield.AddComponent<Renderer>();
        var animation = shield.AddComponent<ShieldAnimation>();
        animation.iShield = shield;
        animation.iSpeed = 2;
        Run(1);
        Assert.Equal(1.5f + Mathf.Sin(2), shield.renderer.material.GetFloat("_Strength"), 4);
    }

    [Fact]
    public void SignalLightFacesTheCameraAndBlinksAfterItsDelay()
    {
        MainCamera(new Vector3(0, 0, 10));
        var light = Make("Signal").AddComponent<SignalLight>();
        light.flashRenderer = light.gameObject.AddComponent<Renderer>();
        light.flashRenderer.enabled = false;
        light.delay = 0.5f;
        light.blinkPeriod = 0.25f;
        Run(0.5f);
        Near(new Vector3(0, 0, 1), light.transform.forward);
        Assert.False(light.flashRenderer.enabled);
        Engine.Step(0.125f);
        Assert.True(light.flashRenderer.enabled);
        Run(0.25f);
        Assert.False(light.flashRenderer.enabled);
        Run(0.25f);
        Assert.True(light.flashRenderer.enabled);
    }

    [Fact]
    public void WheelFollowsItsColliderAndSmokesWhenSliding()
    {
        var car = Make("Car").AddComponent<SimpleVehicle>();
        var wheel = Make("WheelFL", Make("Wheels", car.transform).transform).AddComponent<Wheel>();
        var collider = wheel.CorrespondingCollider = Make("ColliderFL", car.transform).AddComponent<WheelCollider>();
        collider.transform.position = new Vector3(1, 0, 2);
        collider.center = new Vector3(0, -0.5f, 0);
        collider.steerAngle = 90;
        collider.rpm = 120;
        collider.groundHit.sidewaysSlip = 4;
        ParticleEmitter smoke = wheel.slideEmitter = wheel.gameObject.AddComponent<ParticleEmitter>();
        wheel.slipSmokeTime = 0.2f;
        car.maxSpeed = 0;
        Engine.Step(0.125f);
        Near(new Vector3(1, -0.5f, 2), wheel.transform.position);
        Near(new Vector3(1, 0, 0), wheel.transform.forward);
        Assert.Equal(4, car.skidParam);
        // 120 rpm rolls the wheel 90 degrees in 0.125 s; smoke waits for slipSmokeTime.
        Engine.Step(0.125f);
        Near(new Vector3(0, -1, 0), wheel.transform.forward);
        Assert.Equal(1, smoke.particleCount);
        Engine.Step(0.125f);
        Assert.Equal(2, smoke.particleCount);
        collider.groundHit.sidewaysSlip = -2;
        Run(1);
        Assert.Equal(-2, car.skidParam);
        Assert.Equal(2, smoke.particleCount);
    }
}
