/// <summary>
/// A store platform whose purchases happen in the store's own screen.
/// </summary>
public interface IExternalStore
{
	void OpenStore();
}
