// Part of the stand-in for the Unity engine (UnityEngine): the Android Java bridge of a device with no Java; each call is logged.
namespace UnityEngine
{
	public class AndroidJavaClass
	{
		readonly string className;

		public AndroidJavaClass(string className) { this.className = className; Debug.Log("AndroidJava: class " + className); }

		public void CallStatic(string methodName, params object[] args) { Debug.Log("AndroidJava: " + className + "." + methodName); }
		public T CallStatic<T>(string methodName, params object[] args) { CallStatic(methodName, args); return default(T); }
	}
}
