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

		// The search finds the first object of this name: this one, unless a copy came before it.
		GameObject go = GameObject.Find(gameObject.name);
		
		if(go == gameObject)
		{
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
