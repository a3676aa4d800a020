/*
 * Keeps the first instance across scene loads and destroys later copies at frame end.
 */
using UnityEngine;

public class EternalCommonUIObjects : MonoBehaviour 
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
