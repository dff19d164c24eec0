/// <summary>
/// Contract for objects that expose only a single parameterless Initialize method.
/// </summary>
public interface IUITalvaniaObject
{
	void Initialize();
}
