/*
 * Freezes a vehicle for a given time. It cuts the SimpleVehicle's speed through fakeSlowDownCoeff,
 * shows an ice object and pooled snow particles, and counts the time down in half-second steps. On
 * the player's car, each Touched call shortens the remaining time by an equal share, so
 * touchesCount taps end the freeze early. isActivated blocks overlapping freezes and double
 * cleanup, and DeactivateEffect undoes every change and returns the particles to the ObjectPool.
 */
using UnityEngine;
using System.Collections;

public class FreezeEffect : MonoBehaviour
{
    public float speedSlowCoeff = 0.25f;
    public float touchesCount = 6.0f;
    
    private SimpleVehicle vehicle = null;
    private float timeDropPerTouch = 0.0f;
    private float timeLeft = 0.0f;
    private GameObject freezeEffect = null;
    private GameObject tapEffect = null;
    public GameObject ice = null;
    private ParticleEmitter freezeEmitter = null;
    private ParticleEmitter tapEmitter = null;
    private bool isActivated = false;

    string FreezeNotification = "PlayerFrozen";
    string PlayerUnfrozenNotification = "PlayerUnfrozen";
    string FrozenTapNotification = "PlayerFrozenTap";

    void Start()
    {
        vehicle = gameObject.GetComponent<SimpleVehicle>();
        if(vehicle == null)
        {
            Debug.LogError("FreezeEffect: can't find SimpleVehicle");
        }
    }

    public void FreezeForSeconds(float time)
    {
        if (isActivated)
            return;
        // Example: a 3-second freeze with touchesCount 6 takes 0.5 seconds off per tap, so six
        // taps clear it.
        timeDropPerTouch = time / touchesCount;
        ActivateEffect(time);
    }

    void ActivateEffect(float time)
    {
        // This repeats the guard so a call while already frozen cannot stack a second set of
        // particles or a second coroutine.
        if (isActivated)
            return;
        if (ice != null)
            ice.SetActive(true);
        if (vehicle.ControlledByPlayer)
            NotificationCenter.DefaultCenter.PostNotification(this, FreezeNotification);
        isActivated = true;

        // A null result is tolerated: the slowdown and timer still apply, just without particles.
        freezeEffect = ObjectPool.instance.GetObjectForType("SnowTrail", false);
        if (freezeEffect != null)
        {
            freezeEffect.transform.parent = transform;
            freezeEffect.transform.position = transform.position;
            freezeEmitter = freezeEffect.GetComponent<ParticleEmitter>();
            freezeEmitter.emit = true;
        }
        if (vehicle.ControlledByPlayer)
        {
            // The tap burst effect is fetched only for the player's car, because only that car
            // reacts to Touched.
            tapEffect = ObjectPool.instance.GetObjectForType("SnowTap", false);
            if (tapEffect != null)
            {
                tapEffect.transform.position = transform.position;
                tapEffect.transform.parent = transform;
                tapEmitter = tapEffect.GetComponent<ParticleEmitter>();
            }
        }
        // The coefficient stays at speedSlowCoeff, 0.25 by default, until DeactivateEffect resets
        // it to 1.
        vehicle.fakeSlowDownCoeff = speedSlowCoeff;
        timeLeft = time;
        StartCoroutine("TrackEffectTime");
    }

    IEnumerator TrackEffectTime()
    {
        // Counting in 0.5-second steps can make the freeze last up to half a second longer than
        // timeLeft. For example, timeLeft 1.2 goes to 0.7, then 0.2, then -0.3, so it ends after
        // three waits, 1.5 seconds.
        while (timeLeft > 0.0f)
        {
            yield return new WaitForSeconds(0.5f);
            timeLeft -= 0.5f;
        }
        DeactivateEffect();
    }

    public void OnRespawn()
    {
        StopEffect();
    }

    public void OnRestart()
    {
        StopEffect();
    }

    public void StopEffect()
    {
        if (!isActivated)
            return;
         
        // Without this stop, the old loop would keep running on the shared timeLeft, and a later
        // freeze would be counted down twice as fast.
        StopCoroutine("TrackEffectTime");
        DeactivateEffect();
    }

    void DeactivateEffect()
    {
        if (!isActivated)
            return;
        if (ice != null)
            ice.SetActive(false);
        
        if (vehicle.ControlledByPlayer)
            NotificationCenter.DefaultCenter.PostNotification(this, PlayerUnfrozenNotification);
        
        vehicle.fakeSlowDownCoeff = 1.0f;

        if (freezeEffect != null)
        {
            if (freezeEmitter)
            {
                freezeEmitter.emit = false;
            }
            // The effect is unparented before pooling so it no longer moves with this vehicle or
            // goes down with it.
            freezeEffect.transform.parent = null;
            freezeEffect.SetActive(false);					
            ObjectPool.instance.PoolObject(freezeEffect);
        }
        if (tapEffect != null)
        {
            if (tapEmitter)
            {
                tapEmitter.emit = false;
            }
            tapEffect.transform.parent = null;
            tapEffect.SetActive(false);
            ObjectPool.instance.PoolObject(tapEffect);
        }
        freezeEmitter = null;
        tapEmitter = null;
        // Clearing timeLeft here also makes a late Touched call do nothing.
        timeLeft = 0.0f;
        isActivated = false;
    }

    public void Touched()
    {
        if (!vehicle.ControlledByPlayer)
            return;
        
        // Taps count only while time remains. timeLeft may drop below zero here, and the loop ends
        // at its next check.
        if (timeLeft > 0.0f)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, FrozenTapNotification);
            timeLeft -= timeDropPerTouch;
            if (tapEmitter != null)
                tapEmitter.Emit();
        }
    }
}
