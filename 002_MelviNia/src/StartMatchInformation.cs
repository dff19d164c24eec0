/// <summary>
/// Match start data set in the editor, used instead of the server for the editor user.
/// </summary>
[System.Serializable]
public class StartMatchInformation : MatchStartInfoAgainstCpu
{
}
