// Stand-in for the MD5Wrapper helper: the MD5 of a string's UTF-8 bytes as 32 lower-case hex digits.
using System;
using System.Security.Cryptography;
using System.Text;

public static class MD5Wrapper
{
	public static string Md5Sum(string strToEncrypt)
	{
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt))).ToLowerInvariant();
	}
}
