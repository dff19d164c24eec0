/*
 * Keeps a static reference to the first LocalizationHolder that wakes. Later instances do not
 * replace it.
 */
using UnityEngine;

public class LocalizationHolder : MonoBehaviour 
{
	public static LocalizationHolder Instance { get; private set; }
	
	private void Awake()
	{				
		if (Instance == null)
		{
			Instance = this;
		}
	}
}
