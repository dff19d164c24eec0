/*
 * A component that holds an opponent's player data, avatar size and cinematic animation name.
 */
using UnityEngine;

public class OpponentDataInformation : MonoBehaviour
{
	public OpponentInformation playerData;
	public AvatarSize size;
	public string cinematicAnimation;
}
