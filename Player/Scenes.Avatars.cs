using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The avatar rigs that AvatarFactory loads from Resources: the bones the match and the menu
		/// look up, the menu's collider, and an Animation with a blank clip for each clip name that
		/// AnimationData and the celebrations use, the action clips carrying the events their
		/// UnityPlayer.AnimEvent_* methods take.
		/// </summary>
		static void BuildAvatars(AvatarFactory factory)
		{
			GameObject holder = Blank("AnimationData", typeof(AnimationData));
			AnimationData data = holder.GetComponent<AnimationData>();
			var clips = new List<AnimationClip>();
			foreach (string name in new[] { data.IdleAnimName, data.IdleWithBallAnimName, data.RunAnimName, data.RunWithBallAnimName,
				data.runBallRightAnimName, data.runBallLeftAnimName, data.runBallFrontAnimName, data.runBallBackAnimName,
				data.winShotBlockAnimName, data.lostShotBlockAnimName, data.drawShotBlockAnimName, data.winPassBlockAnimName,
				data.lostPassBlockAnimName, data.drawPassBlockAnimName, data.slipAnimName, data.knockedAnimInfo.startAnimName,
				data.knockedAnimInfo.loopAnimName, data.knockedAnimInfo.endAnimName, data.celebrationAnimPrefix + "01" })
			{
				clips.Add(Clip(name));
			}
			clips.Add(Clip(data.PassAnimName, "AnimEvent_Pass"));
			clips.Add(Clip(data.KickAnimName, "AnimEvent_Kick"));
			foreach (ExecuterAndReceiverAnims[] tackles in new[] { data.winTackleAnimNames, data.loseTackleAnimNames, data.drawTackleAnimNames })
			{
				foreach (ExecuterAndReceiverAnims tackle in tackles)
				{
					clips.Add(Clip(tackle.executerAnimName, "AnimEvent_Tackle"));
					clips.Add(Clip(tackle.receiverAnimName));
				}
			}
			// The special kicks (the golden goal's strong kick among them): two camera takes, the pause
			// that shows the kick's name, then the kick.
			foreach (SpecialKickAnimInfo kick in data.specialKickAnimInfo)
			{
				AnimationClip clip = Clip(kick.name, "AnimEvent_SetCameraIndex", "AnimEvent_SetCameraIndex", "AnimEvent_Pause", "AnimEvent_Kick");
				clip.events[1].intParameter = 1;
				clip.events[2].stringParameter = kick.name.Replace("_copy", "");
				clips.Add(clip);
			}
			Object.DestroyImmediate(holder);

			foreach (string path in new[] { factory.maleAvatarPrefabName, factory.femaleAvatarPrefabName })
			{
				var rig = (GameObject)Resources.Load(path);
				if (rig.GetComponent<Animation>() != null)
				{
					continue;
				}
				Node("Pos_Ball", rig).transform.localPosition = new Vector3(0f, 0.11f, 0.3f);
				Transform bip = Bone(rig.transform, "Bip01", 0f, 1f, 0f);
				Transform spine = Bone(Bone(bip, "Bip01 Pelvis", 0f, 0f, 0f), "Bip01 Spine", 0f, 0.1f, 0f);
				Bone(Bone(Bone(Bone(spine, "Bip01 Spine1", 0f, 0.2f, 0f), "Bip01 Spine2", 0f, 0.2f, 0f), "Bip01 Neck", 0f, 0.2f, 0f), "Bip01 Head", 0f, 0.1f, 0f);
				foreach (string side in new[] { "L", "R" })
				{
					Bone(Bone(Bone(spine, "Bip01 " + side + " Thigh", side == "L" ? -0.1f : 0.1f, -0.2f, 0f), "Bip01 " + side + " Calf", 0f, -0.45f, 0f), "Bip01 " + side + " Foot", 0f, -0.45f, 0f);
				}
				rig.AddComponent<BoxCollider>();
				var animation = rig.AddComponent<Animation>();
				foreach (AnimationClip clip in clips)
				{
					animation.AddClip(clip, clip.name);
				}
			}
		}

		/// <summary>A blank 1 s clip whose events, if any, come at 0.1 s steps from 0.2 s.</summary>
		static AnimationClip Clip(string name, params string[] events)
		{
			var clip = new AnimationClip { name = name };
			for (int i = 0; i < events.Length; i++)
			{
				clip.AddEvent(new AnimationEvent { functionName = events[i], time = 0.2f + 0.1f * i });
			}
			return clip;
		}

		static Transform Bone(Transform parent, string name, float x, float y, float z)
		{
			Transform bone = new GameObject(name).transform;
			bone.parent = parent;
			bone.localPosition = new Vector3(x, y, z);
			return bone;
		}
	}
}
