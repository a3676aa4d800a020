/*
 * Keeps the first music object across scene loads and destroys each later copy.
 */
using UnityEngine;

public class EternalMusicSource : MonoBehaviour 
{
	public static GameObject instance = null;
	void Awake()
	{
		if(instance == null)
		{
			DontDestroyOnLoad(gameObject);
			instance = gameObject;
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
