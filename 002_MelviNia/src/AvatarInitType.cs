/// <summary>
/// What an avatar is built for; AvatarFactory adds the matching component.
/// </summary>
public enum AvatarInitType
{
	MainMenu,
	MatchLocalPlayer,
	MatchRivalPlayer,
	Cinematic
}
