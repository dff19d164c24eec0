/*
 * Holds inspector-assigned prefabs for player, ground and ball indicators plus data for four
 * player action indicators; MatchGameManager finds it in Awake.
 */
using UnityEngine;

public class MatchIndicatorManager : MonoBehaviour
{
    public GameObject playerIndicatorPrefab;
    public GameObject groundIndicatorPrefab;
    public GameObject ballIndicatorPrefab;

    public PlayerActionIndicatorData moveIndicator;
    public PlayerActionIndicatorData openPassIndicator;
    public PlayerActionIndicatorData passIndicator;
    public PlayerActionIndicatorData shotIndicator;
}
