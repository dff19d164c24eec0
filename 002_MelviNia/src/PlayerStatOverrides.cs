/// <summary>
/// Skill values forced on a team by UnityTeam.ApplyPlayerStatOverrides; -1 leaves a skill unchanged.
/// </summary>
[System.Serializable]
public class PlayerStatOverrides
{
	public float All = -1f;
	public float Shooting = -1f;
	public float Passing = -1f;
	public float Speed = -1f;
	public float Dribbling = -1f;
	public float Defense = -1f;
}
