/// <summary>
/// Rule the City gangs in story order. Values are the server's gang ids, and names are the
/// Resources folders of the opponent teams ("Piranhas/Team 1").
/// </summary>
public enum GangName
{
	Piranhas = 1,
	Fatales,
	Brainiacs,
	Cons,
	Pros
}
