/// <summary>
/// Direction of a player's short run relative to his facing.
/// </summary>
public enum TrayectoryDirection
{
	Foward,
	Back,
	Left,
	Right
}
