/*
 * Keeps the first instance alive across scene loads and destroys any later copy at once.
 */
using UnityEngine;

public class ObjectPersister : MonoBehaviour
{
	private static bool alreadyPresent = false;

    void Awake()  
	{
		if(alreadyPresent)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			alreadyPresent = true;
        	DontDestroyOnLoad(gameObject);
		}
    }
}
