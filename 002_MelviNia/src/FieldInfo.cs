/*
 * Holds prefab references for the player shadow and the ball.
 */
using UnityEngine;
namespace GameData;

public class FieldInfo : MonoBehaviour {
	public GameObject playerShadowPrefab;
	public UnityBall ballPrefab;
}
