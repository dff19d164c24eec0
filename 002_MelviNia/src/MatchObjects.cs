using System.Collections.Generic;

/// <summary>
/// This container class contains model representations of every object in a match. 
/// we use lists to store all avatars in a match since we now have two avatars singleData and singlePrefab depending on the matchType
/// so we need to implement for a list case too
/// </summary>
[System.Serializable]
public class MatchObjects
{
    public UnityBall ball;
    /// <summary>
    /// Avatars are added one at a time as they are created, so index i holds the i-th created
    /// player of that team.
    /// </summary>
    public List<UnityPlayer> localTeamAvatars = new List<UnityPlayer>();
    public List<UnityPlayer> rivalAvatars = new List<UnityPlayer>();
}
