using UnityEngine;

public class CheckID : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Logged as an error so the ID stands out in the console.
		Debug.LogError("CheckID " + gameObject.GetInstanceID());
	}
	
}
