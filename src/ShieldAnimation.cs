using UnityEngine;

public class ShieldAnimation : MonoBehaviour
{
	public GameObject iShield;
	public float iSpeed;
	
	private Material mMaterial;
	private float mTime;
	
	// Use this for initialization
	void Start()
	{
		mMaterial = iShield.renderer.material;
		mTime = 0.0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		mTime += Time.deltaTime * iSpeed;
		// Strength swings between 0.5 and 2.5 at a rate set by iSpeed.
		mMaterial.SetFloat("_Strength" , 1.5f + Mathf.Sin(mTime));
	}
}
