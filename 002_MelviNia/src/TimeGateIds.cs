/// <summary>
/// Timed locks stored by LocalStorage. No gate is in use yet.
/// </summary>
public enum TimeGateIds
{
}
