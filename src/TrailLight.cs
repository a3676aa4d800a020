/*
 * Shows a flickering flare and a trail while the player's nitro is on. It subscribes to the three
 * nitro notifications, switching on at activation and off at deactivation or abort, and it also
 * switches off on restart and respawn. While active, Update rescales the flare at random every
 * frame.
 */
using UnityEngine;

public class TrailLight : MonoBehaviour
{
    public Renderer flare;
    private Transform flareTransform;
    public TrailRenderer trail;
    bool isActivated = false;

    bool isShuttingDown = false;
    Vector3 flareInitialScale = Vector3.one;

    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "PlayerNitroActivated");
        NotificationCenter.DefaultCenter.AddObserver(this, "PlayerNitroDeActivated");
        NotificationCenter.DefaultCenter.AddObserver(this, "PlayerNitroAborted");
        flareTransform = flare.gameObject.transform;
        // The scale is saved before any flicker so that Update always scales from the original
        // size.
        flareInitialScale = flareTransform.localScale;
        TrailLightDeactivate();
    }

    void OnApplicationQuit()
    {
        isShuttingDown = true;
        RemoveNotificationEventObservers();
    }

    void OnDestroy()
    {
        // At quit the observers have already been removed and the notification center may be gone,
        // so this skips a second removal.
        if (!isShuttingDown)
        {
            RemoveNotificationEventObservers();
        }
    }

    void RemoveNotificationEventObservers()
    {
        // Returns early when the notification center no longer exists, as can happen during
        // teardown.
        if (!NotificationCenter.DefaultCenter)
            return;
        NotificationCenter.DefaultCenter.RemoveObserver(this, "PlayerNitroActivated");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "PlayerNitroDeActivated");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "PlayerNitroAborted");
    }

    public void PlayerNitroActivated()
    {
        TrailLightActivate();
    }
    public void PlayerNitroDeActivated()
    {
        TrailLightDeactivate();
    }
    public void PlayerNitroAborted()
    {        
        TrailLightDeactivate();
    }

    void Update()
    {
        if (isActivated)
        {            
            // Each frame the flare gets a random size between half and all of its initial scale.
            flareTransform.localScale = flareInitialScale * (0.5f + Random.value * 0.5f);
        }
    }

    void TrailLightActivate()
    {
        isActivated = true;
        flare.enabled = true;
        trail.enabled = true;
    }
    void TrailLightDeactivate()
    {
        isActivated = false;
        flare.enabled = false;
        trail.enabled = false;
    }

    public void OnRestart()
    {
        TrailLightDeactivate();
    }

    public void OnRespawn()
    {
        TrailLightDeactivate();
    }
}
