// Part of the stand-in for the Unity engine (UnityEngine): a perspective camera over the whole screen keeps its settings and does
// the projection maths; nothing is drawn.
using System;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum TransparencySortMode { Default, Perspective, Orthographic }

	public class Camera : Behaviour
	{
		const float near = 0.3f;

		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public float orthographicSize { get; set; } = 5f;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public TransparencySortMode transparencySortMode { get; set; }

		// settings and place of another camera
		public void CopyFrom(Camera o)
		{
			fieldOfView = o.fieldOfView; depth = o.depth; cullingMask = o.cullingMask; orthographicSize = o.orthographicSize;
			clearFlags = o.clearFlags; transparencySortMode = o.transparencySortMode;
			transform.position = o.transform.position; transform.rotation = o.transform.rotation;
		}

		static Camera[] Enabled() => Array.FindAll((Camera[])FindObjectsOfType(typeof(Camera)), c => c.isActiveAndEnabled);

		// no tags here: the camera object named "Main Camera", else the first enabled one
		public static Camera main { get { Camera[] all = Enabled(); return Array.Find(all, c => c.name == "Main Camera") ?? (all.Length > 0 ? all[0] : null); } }
		public static Camera[] allCameras => Enabled();

		// half extents of the view at distance 1
		Vector2 Half()
		{
			float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * Screen.width / Screen.height, h);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 h = Half();
			float s = l.z == 0f ? 1f : l.z;
			return new Vector3((0.5f + l.x / (s * h.x) * 0.5f) * Screen.width, (0.5f + l.y / (s * h.y) * 0.5f) * Screen.height, l.z);
		}

		Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 h = Half();
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2f * h.x * v.z, (v.y - 0.5f) * 2f * h.y * v.z, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0f));

		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 a = ViewportToWorldPoint(new Vector3(v.x, v.y, near));
			return new Ray(a, ViewportToWorldPoint(new Vector3(v.x, v.y, near + 1f)) - a);
		}
	}
}
