/// <summary>
/// Holds an avatar's id, gender and name, set by the constructor or directly.
/// </summary>
public class AvatarBasicData 
{
	public string		id;
	public GenderType	gender;
	public string		name;

	public AvatarBasicData(){}
	
	public AvatarBasicData(string _id, GenderType _gender, string _name)
	{
		id		=	_id;
		gender	=	_gender;
		name	=	_name;
	}
}
