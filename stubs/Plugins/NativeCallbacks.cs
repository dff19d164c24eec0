// Plays the device side of the store SDK stand-ins: their answers reach the game one frame later,
// as a native plugin's messages would.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class NativeCallbacks : MonoBehaviour
{
	static NativeCallbacks runner;
	static readonly Queue<Action> pending = new Queue<Action>();

	public static void Post(Action answer)
	{
		pending.Enqueue(answer);
		if (runner == null)
		{
			var go = new GameObject("NativeCallbacks");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<NativeCallbacks>();
		}
	}

	void Update()
	{
		for (int n = pending.Count; n > 0; n--)
		{
			pending.Dequeue()();
		}
	}
}
