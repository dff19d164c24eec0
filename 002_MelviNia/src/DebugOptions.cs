using MelviNia.Config;
using UnityEngine;

/// <summary>
/// Boot-scene component holding which log categories are shown.
/// </summary>
public class DebugOptions : MonoBehaviour
{
	public SupressedLogConfigs logs = new SupressedLogConfigs();

	public static DebugOptions Instance { get; private set; }

	private void Awake()
	{
		if (Instance == null)
			Instance = this;
	}
}
