// Part of the stand-in for the Unity engine (UnityEngine): scripts: coroutines, Invoke.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) => FrameLoop.StartCoroutine(this, routine);

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = FrameLoop.Method(GetType(), methodName);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[1] : null);
			return FrameLoop.StartCoroutine(this, routine);
		}

		public void Invoke(string methodName, float time) => FrameLoop.invokes.Add(new FrameLoop.Invocation { owner = this, method = methodName, due = Time.time + time, rate = -1f });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => FrameLoop.invokes.Add(new FrameLoop.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
		public void CancelInvoke(string methodName) => FrameLoop.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
		public bool IsInvoking(string methodName) => FrameLoop.invokes.Exists(i => ReferenceEquals(i.owner, this) && i.method == methodName);

		public static void print(object message) => Debug.Log(message);
	}
}
