/// <summary>
/// Error codes of the web services. Server codes come in {"error":{"code":…}}; the two local codes
/// are negative so they never clash with a server code. The server stand-in compiles this file too.
/// </summary>
public enum WebServiceErrorCodes
{
	LocalerrorInvalidResults = -2,
	LocalerrorServiceUnavailable = -1,
	QueryError = 1,
	ServertokenHasExceededTimeout = 2,
	SnuidDoesNotExist = 3,
	LimitTimeError = 4,
	TeamNameAlreadyExist = 5,
	TeamNameFormatError = 6,
	ActivityRewardError = 7,
	ActivityRewardError_NO_UC = 8,
	ActivityRewardError_REGISTER_TIME = 9,
	ActivityRewardError_TIME = 10,
	NotEnoughCurrency = 11,
	PurchaseNotVerified = 12
}
