/// <summary>
/// The container for the match against CPU
/// </summary>
[System.Serializable]
public class MatchStartInfoAgainstCpu : MatchStartInformationBase
{
    /// <summary>
    /// This adds no data, so MatchObjectCreator never takes rivals from the server and picks them
    /// by match type.
    /// </summary>
    public MatchStartInfoAgainstCpu()
    { }
}
