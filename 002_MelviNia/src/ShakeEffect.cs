/*
 * Jitters the object's local position around startPos with smooth Perlin noise. Each axis is
 * offset by up to its changeRange component, and the motion speeds up as speed grows.
 */
using UnityEngine;

public class ShakeEffect : MonoBehaviour {

	public Vector3 startPos;
	public Vector3 changeRange;
	public float speed = 10;
	
	void Update() {
		Vector3 pos = new Vector3();
		// PerlinNoise gives about 0 to 1, which is remapped to about -1 to 1. For example, 0.75
		// becomes 0.5, so with changeRange.x of 2 the x offset is +1. Each axis samples a
		// different line of the noise, so the axes move independently.
		float randomx = Mathf.PerlinNoise(0, Time.time * speed) *2 - 1;
		pos.x = startPos.x + changeRange.x * randomx;

		float randomy = Mathf.PerlinNoise(Time.time * speed,0) *2 - 1;
		pos.y = startPos.y + changeRange.y * randomy;

		float randomz = Mathf.PerlinNoise(Time.time * speed, Time.time * speed) *2 - 1;
		pos.z = startPos.z + changeRange.z * randomz;

		transform.localPosition = pos;
	}
}
