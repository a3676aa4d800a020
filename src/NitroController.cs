/*
 * Drives a nitro gauge that ranges from 0 to 1. OnNitroPress and OnNitroRelease set the held flag;
 * each Update then drains or refills currentValue, sets the car's dragCoeffMultiplayer to 2.5
 * while nitro is active, and toggles motion blur. AutoNitroStart begins a separate timed boost
 * whose multiplier rises and falls over AutoNitroTime and applies only to cars not controlled by
 * the player. The player instance also posts nitro notifications and shows the auto-nitro timer on
 * the slider.
 */
using UnityEngine;

public class NitroController : MonoBehaviour
{
    public SimpleVehicle playerCar;
    public UISlider indicator;
    public Easyflow motionBlur;
    public Camera cam;
    public float decreaseSpeed = 0.5f;
    public float regenerationSpeed = 0.1f;
    public float currentValue = 1.0f;
    public float FOVAddition = 9.0f;
    public float gravityAddition = 2.5f;
    public float AutoNitroTime = 3.0f;
    public float AutonitroBlur = 0.7f;

	bool isPressed = false;
    float AutoNitroTimer = 0.0f;
    public bool isPlayer = false;

    void Update()
    {
        // The gauge drains while held and refills while released, clamped to 0..1; empty, it aborts nitro.
        if (isPressed && currentValue > 0.0f)
        {
            currentValue -= decreaseSpeed * Time.deltaTime;
            if (currentValue <= 0.0f)
            {
                currentValue = 0.0f;
                if (isPlayer)
                    NotificationCenter.DefaultCenter.PostNotification(this, "PlayerNitroAborted");
            }
			
        }
        if (!isPressed && currentValue < 1.0f)
        {
            // With the defaults, a full gauge drains in two seconds at 0.5 per second, and an
            // empty one refills in ten seconds at 0.1 per second.
            currentValue += regenerationSpeed * Time.deltaTime;
            if (currentValue > 1.0f)
                currentValue = 1.0f;
        }

		if (isPressed && currentValue > 0.0f) {			
			// Held with nitro left, it sets the drag multiplier every frame, overriding any other
			// value written to it.
			playerCar.dragCoeffMultiplayer = 2.5f;
			if (motionBlur != null)
				motionBlur.MotionScale = 0.5f;
		} else {			
			// When released or empty, the multiplier goes back to 1, but AutoNitroUpdate runs
			// later in the same frame and can overwrite it for a non-player car.
			playerCar.dragCoeffMultiplayer = 1.0f;
					if (isPlayer)
			{										
						if (motionBlur != null)
							motionBlur.MotionScale = 0.0f;
			}
		}
		
        AutoNitroUpdate();
    }

    public void AutoNitroStart()
    {
        AutoNitroTimer = AutoNitroTime;
    }

    void AutoNitroUpdate()
    {
        if (AutoNitroTimer > 0.0f)
        {
            AutoNitroTimer -= Time.deltaTime;
            float AutonitroTimerHalf = AutoNitroTime / 2.0f;

            float AutonitroValue = 0.0f;
            // The value traces a triangle. With AutoNitroTime 3, a timer of 2.25 gives 0.5, 1.5
            // gives 1, and 0.75 gives 0.5 again.
            if (AutoNitroTimer >= AutonitroTimerHalf)
            {               
                AutonitroValue = 1.0f - (AutoNitroTimer - AutonitroTimerHalf) / AutonitroTimerHalf;
            }
            else
            {
                AutonitroValue = 1.0f - (AutonitroTimerHalf - AutoNitroTimer) / AutonitroTimerHalf;				
            }

            // The clamp covers a timer that has just dropped below zero: a timer of -0.1 would
            // give about -0.07, which becomes 0.
            if (AutonitroValue > 1.0f)
                AutonitroValue = 1.0f;
            if (AutonitroValue < 0f)
                AutonitroValue = 0.0f;
            if (isPlayer)
            {
                indicator.sliderValue = AutoNitroTimer / AutoNitroTime;
            }
            if (!playerCar.ControlledByPlayer)
            {
				// At the peak, with gravityAddition 2.5, the multiplier reaches 3.5.
				playerCar.dragCoeffMultiplayer = (1.0f + gravityAddition * AutonitroValue);    
			}
        }
    }

    void FixedUpdate()
    {
    }

    public void OnNitroPress()
    {
        isPressed = true;
        if (isPlayer)
            NotificationCenter.DefaultCenter.PostNotification(this, "PlayerNitroActivated");
    }

    public void OnNitroRelease()
    {
        isPressed = false;
        if (isPlayer)
            NotificationCenter.DefaultCenter.PostNotification(this, "PlayerNitroDeActivated");
    }
}
