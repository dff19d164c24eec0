/*
 * Holds a numeric naid and an access token; the token starts empty.
 */
using UnityEngine;


public class PrivetorUserData 
{	
	private int naid;
	private string accessToken = string.Empty;
	
	public int Naid{
		get{return naid;}
		set{naid = value;}
	}

	public string AccessToken{
		get{return accessToken;}
		set{accessToken = value;}
	}
}
