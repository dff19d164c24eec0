// Part of the stand-in for the Unity engine (UnityEngine): an async operation, already done (as Resources.UnloadUnusedAssets gives).
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction { }
}
