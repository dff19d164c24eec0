/// <summary>
/// Test accounts FacebookForEditor logs in as.
/// </summary>
public enum UserIds
{
	ZoilaSerda,
	UsuarioRodriguez,
	Juanes,
	EditorUser,
	SantiagoGonzalez,
	FrehtBeltran,
	ProbadoraTalvania,
	FelipeReyes,
	m1,
	m2,
	JoseCastrato,
}
