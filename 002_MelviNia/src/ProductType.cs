/// <summary>
/// Kinds of gear; parsed by name from the server's "producttype".
/// </summary>
public enum ProductType
{
	Top,
	Bottom,
	Shoes,
	Hair,
	Head,
}
