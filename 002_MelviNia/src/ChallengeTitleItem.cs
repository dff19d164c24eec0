/*
 * Holds scene references to a challenge title's info button and title label.
 */
using UnityEngine;

public class ChallengeTitleItem : MonoBehaviour
{
	public UIButton infoButton;

	public TalvaniaSpriteText titleName;
}
