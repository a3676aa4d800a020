using UnityEngine;

public class EternalObject : MonoBehaviour 
{
	private GameObject singleObject;

	void Awake()
	{
		if (singleObject == null)
		{
			singleObject = GameObject.Find(gameObject.name);
		}

		// The search can find this object itself, in which case even the first copy destroys
		// itself.
		GameObject go = GameObject.Find(gameObject.name);
		
		if(go == null)
		{
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
