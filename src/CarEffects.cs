/*
 * Runs a timed energy shield. Activating it shows the ShieldEffect child, makes the sibling
 * CarHealth invulnerable and starts a coroutine that turns both back off after shieldTime seconds.
 * Respawn and restart end the shield at once. Start must run first, because it caches the health
 * component and the effect object.
 */
using UnityEngine;
using System.Collections;

public class CarEffects : MonoBehaviour
{
    public bool isPlayer = false;
    private CarHealth health = null;
    private GameObject shieldEffectObject = null;
    public float shieldTime = 10.0f;

    public string shieldActivatedNotification = "PlayerShieldActivated";

    void Start()
    {
        health = gameObject.GetComponent<CarHealth>();
        // The Effects/ShieldEffect path must exist under this transform; if it is missing, a null
        // FindChild result makes this line throw.
        shieldEffectObject = transform.FindChild("Effects").FindChild("ShieldEffect").gameObject;
        shieldEffectObject.SetActive(false);
    }
    public void OnRespawn()
    {
        DeActivateEnergyShield();
    }

    public void OnRestart()
    {
        DeActivateEnergyShield();
    }

    public void EnergyShieldActivated()
    {
        ActivateEnergyShield();
    }

    void ActivateEnergyShield()
    {
        // Only the player's car posts the notification, but every car gets the visual and the
        // invulnerability.
        if (isPlayer)
            NotificationCenter.DefaultCenter.PostNotification(this, shieldActivatedNotification);
        shieldEffectObject.SetActive(true);
        health.invulnerable = true;
        // A renewed shield stops the running timer, so it lasts a full shieldTime.
        StopCoroutine("TrackShieldTime");
        StartCoroutine("TrackShieldTime");
    }

    IEnumerator TrackShieldTime()
    {
        yield return new WaitForSeconds(shieldTime);
        DeActivateEnergyShield();
    }

    void DeActivateEnergyShield()
    {        
        shieldEffectObject.SetActive(false);        
        health.invulnerable = false;
    }
}
