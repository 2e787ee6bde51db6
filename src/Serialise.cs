using System.Globalization;
using UnityEngine;

/// <summary>
/// The save strings' encoding: each character is XORed with the key in turn and written as four
/// hex digits, so the result holds only 0-9 and a-f, and dehash gives back the original exactly.
/// </summary>
[System.Serializable]
public class Serialise
{
	private static string key = "impact";

	public static string hash (string s)
	{
		System.Text.StringBuilder ret = new System.Text.StringBuilder();
		for (int i = 0; i < s.Length; i++)
			ret.Append( ((int)XOR.xor( s[i], key[i % key.Length] )).ToString("x4") );
		return ret.ToString();
	}

	public static string dehash (string s)
	{
		System.Text.StringBuilder ret = new System.Text.StringBuilder();
		for (int i = 0; i < s.Length / 4; i++)
			ret.Append( XOR.xor( (char)System.Convert.ToInt32( s.Substring(i * 4, 4), 16 ), key[i % key.Length] ) );
		return ret.ToString();
	}

	/// <summary>
	/// Commas only: the saves join their fields with ':', '@' and '|'. The numbers are written with a
	/// '.' whatever the device's locale, so a decimal comma can't split them.
	/// </summary>
	public static string Vector3ToString (Vector3 v)
	{
		return v.x.ToString(CultureInfo.InvariantCulture) + "," + v.y.ToString(CultureInfo.InvariantCulture) + "," + v.z.ToString(CultureInfo.InvariantCulture);
	}

	public static Vector3 Vector3FromString (string s)
	{
		string[] parts = s.Split(',');
		return new Vector3( float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture) );
	}
}
