/*
 * Combines two characters by bitwise exclusive-or of their 16-bit codes.
 */
using UnityEngine;

public class XOR : MonoBehaviour {
	
	public static char xor ( char a, char b ) {
		// The int result casts back to char; 'A' ^ ' ' gives 'a'.
		return (char)( a ^ b );
	}
}
