/*
 * Turns a Color's red, green and blue into six uppercase hex characters, ignoring alpha. Each
 * channel is scaled to 0–255 and split into a floored high digit and a rounded low digit.
 */
using UnityEngine;

public class Utils {
	
	public static string ColorRBGAToHex( Color color )
	{
		float r = color.r * 255;
		float g = color.g * 255;
		float b = color.b * 255;
		
	    string firstCharR = GetHex ( Mathf.FloorToInt ( r / 16 ) );
		// For example 0.2 gives 51, so "33". If the remainder rounds up to 16, GetHex clamps it to
		// F.
		string secondCharR = GetHex ( Mathf.RoundToInt ( r % 16 ) );
		
		string firstCharG = GetHex ( Mathf.FloorToInt ( g / 16 ) );
		string secondCharG = GetHex ( Mathf.RoundToInt ( g % 16 ) );
		
		string firstCharB = GetHex ( Mathf.FloorToInt ( b / 16 ) );
		string secondCharB = GetHex ( Mathf.RoundToInt ( b % 16 ) );
		
		string finalHex = firstCharR + secondCharR + firstCharG + secondCharG + firstCharB + secondCharB;
		
		return finalHex;
	}
	
    private static string GetHex ( int n ) {
      string hexDigits = "0123456789ABCDEF";
      string result = string.Empty + hexDigits[Mathf.Min(n, hexDigits.Length - 1)];
      return result;
    }
}
