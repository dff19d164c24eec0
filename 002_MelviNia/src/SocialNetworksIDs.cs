/// <summary>
/// Social network ids sent to the server as snid. Others are written as numbers where they are
/// used: 1 Facebook, 4 ZQ, 10 OPPO, 11 DuoKu, 13 AnZhi, 17 PP.
/// </summary>
public enum SocialNetworksIDs
{
	MIUI = 2,
	TwentyNineEleven = 3,
}
