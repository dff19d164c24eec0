/// <summary>
/// AppStarter's boot states, in the order they are passed through.
/// </summary>
public enum StartState
{
	None,
	ObtainingDeviceData,
	LoadingServices,
	WaitingForServicesResponse,
	LoadingLevel,
	WaitingForLevelToLoad
}
