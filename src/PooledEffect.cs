/*
 * Each time the object is enabled, it plays its particle emitters and optional sound. After
 * effectLength seconds it clears the particles and returns the object to the ObjectPool, or
 * destroys the object when poolAfterComplete is false.
 */
using UnityEngine;
using System.Collections;

public class PooledEffect : MonoBehaviour 
{
	public ParticleEmitter[] emitters = null;
	public AudioSource audioSource;
	public float effectLength = 1.5f;
    public bool poolAfterComplete = true;
	
	void OnEnable()
	{
		StartEffect();
		if(audioSource != null)
			audioSource.Play();
	}
	
	public virtual void StartEffect()
	{
        foreach (ParticleEmitter emitter in emitters)
        {
            emitter.Emit();
        }		
		// Restarting the timer means that re-enabling the effect partway through gives it a full
		// effectLength again.
		StopCoroutine("WaitForCompletion");
	    StartCoroutine("WaitForCompletion");
	}
	
	public IEnumerator WaitForCompletion()
	{
	   yield return new WaitForSeconds(effectLength);
	   ResetEffect();
	}
	
	public virtual void ResetEffect()
	{
        if (poolAfterComplete)
        {
            foreach (ParticleEmitter emitter in emitters)
            {
                emitter.ClearParticles();
            }
            ObjectPool.instance.PoolObject(gameObject);
        }
        else
            Destroy(gameObject);
	}
	
}
