using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The match scene's parts that the code reads besides those BuildMatch wires: EZ GUI's
		/// manager with the UI camera, the input controllers and the input's shipped values (its on-screen
		/// buttons), the PinBall and special kick art, the HUD's time extend offer and coin shop.
		/// </summary>
		static void WireMatch(GameObject scene)
		{
			var ui = Child<UIManager>(scene, "UIManager");
			ui.uiCameras = new[] { new EZCameraSettings { camera = Child<Camera>(ui.gameObject, "UI Camera") } };

			var input = In<InGameInputManager>(scene);
			input.gameObject.AddComponent<KeyboardControls>();
			input.gameObject.AddComponent<TouchControls>();
			input.useJoystick = true;
			ApplyValues(input);

			var pinBall = In<UnityPinBallSM>(scene);
			pinBall.ballFlarePrefab = Blank("BallFlare", typeof(MeshRenderer));
			pinBall.bounceParticlePrefab = Blank("BounceParticles", typeof(ParticleSystem));

			var kick = In<SpecialKickCamera>(scene);
			kick.specialGfxPlane.gameObject.AddComponent<MeshRenderer>();
			kick.specialGfxText.gameObject.AddComponent<MeshRenderer>();
			kick.specialPlayerCamera = Child<Camera>(kick.gameObject, "Special Player Camera");
			kick.cameras = new GameObject[2];
			for (int i = 0; i < kick.cameras.Length; i++)
			{
				var take = Child<SkillCameraParams>(kick.gameObject, "Take " + i);
				take.camPosition = new Vector3(i == 0 ? 2f : -2f, 1.5f, 3f);
				take.camRotation = new Vector3(10f, 180f, 0f);
				take.fov = 40f;
				kick.cameras[i] = take.gameObject;
			}

			var hud = In<InGamePanel>(scene);
			var extend = Child<HudTimeExtendButton>(hud.gameObject, "TimeExtend");
			var offer = Child<UIPanel>(extend.gameObject, "panel");
			var label = Child<TalvaniaSpriteText>(offer.gameObject, "label");
			label.localizationKey = "TIME_EXTEND_OFFER";
			Wire(extend, "panel", offer, "label", label);
			Filled(extend);
			hud.getMoreCoins = CoinShop(hud.gameObject);
		}

		static T In<T>(GameObject scene) where T : Component
		{
			return scene.GetComponentsInChildren<T>(true)[0];
		}
	}
}
