/*
 * Keeps the first instance alive across scene loads and destroys later duplicates immediately.
 */
using UnityEngine;

public class EternalCommonObjects : MonoBehaviour 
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
			DestroyImmediate(gameObject);
		}
	}
}
