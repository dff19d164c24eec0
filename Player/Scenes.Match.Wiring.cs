using System.Reflection;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The match scene's parts that the code reads besides those BuildMatch wires: EZ GUI's
		/// manager with the UI camera, the input controllers, the PinBall and special kick art, the
		/// HUD's time extend offer and coin shop, and the final board's rewards popup.
		/// </summary>
		static void WireMatch(GameObject scene)
		{
			var ui = Child<UIManager>(scene, "UIManager");
			ui.uiCameras = new[] { new EZCameraSettings { camera = Child<Camera>(ui.gameObject, "UI Camera") } };

			var input = In<InGameInputManager>(scene);
			input.gameObject.AddComponent<KeyboardControls>();
			input.gameObject.AddComponent<TouchControls>();
			input.useJoystick = true;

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
			MatchFilled(Child<HudTimeExtendButton>(hud.gameObject, "TimeExtend"));
			hud.getMoreCoins = MatchFilled(Child<GetMoreCoins>(hud.gameObject, "GetMoreCoins"));
			hud.getMoreCoins.itemGetMoreCoins = MatchFilled(Asset<ItemGetMoreCoins>("ItemGetMoreCoins"));
			hud.getMoreCoins.itemGetMoreCoins.gameObject.AddComponent<UIListItemContainer>();
			Child<SpriteText>(hud.getMoreCoins.itemGetMoreCoins.button.gameObject, "Price");

			var popup = MatchFilled(Asset<RewardsPopup>("RewardsPopup"));
			popup.shine1.gameObject.AddComponent<RotateShine>();
			popup.shine2.gameObject.AddComponent<RotateShine>();
			In<FinalMatch>(scene).rewardsPopUp = popup;
		}

		static T In<T>(GameObject scene) where T : Component
		{
			return scene.GetComponentsInChildren<T>(true)[0];
		}

		/// <summary>
		/// Gives each empty view field of a component (EZ GUI's controls, labels, sprites and panels,
		/// and transforms) a blank child of its type, as the prefab holds them.
		/// </summary>
		static T MatchFilled<T>(T component) where T : Component
		{
			foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && (f.FieldType == typeof(Transform) || IsEzGui(f.FieldType))
					&& !f.FieldType.IsAbstract && !(Object)f.GetValue(component))
				{
					GameObject node = Node(f.Name, component.gameObject);
					f.SetValue(component, f.FieldType == typeof(Transform) ? node.transform : node.AddComponent(f.FieldType));
				}
			}
			return component;
		}

		static bool IsEzGui(System.Type type)
		{
			for (; type != null; type = type.BaseType)
			{
				if (type.Assembly == typeof(UIPanel).Assembly)
				{
					return true;
				}
			}
			return false;
		}
	}
}
