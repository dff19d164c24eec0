/*
 * Holds the match's sounds: the randomized sets play through MultipleSound.Play on a given
 * AudioSource, while the time-up, win and loss sounds are single AudioClips.
 */
using UnityEngine;

/// <summary>
/// The match scene's event sounds, found by MatchGameManager.
/// </summary>
public class SoundContainer : MonoBehaviour
{
	public MultipleSound toWhistleStartMatch;
	public MultipleSound toWhistleTheEndMatch;
	public MultipleSound goalCelebration;
	public MultipleSound applause;
	public MultipleSound boo;
	public MultipleSound ballHardBounce;
	public MultipleSound ballMedBounce;
	public MultipleSound ballSoftBounce;
	public MultipleSound uyyHitGoalPost;

	public AudioClip timeUpSound;
	public AudioClip winMatch;
	public AudioClip lostMatch;
}
