/*
 * Converts between six-digit RGB hex strings and Unity Colors: FromHex parses base 16 and splits
 * out three bytes, so "FF8000" gives (1, 0.502, 0); ToHex scales each channel by 255, rounds it
 * and writes two uppercase hex digits, leaving out alpha.
 */
namespace VIEW.Common.Utils {
	
	using System;

	public class ColorX
	{

		public ColorX()
		{
		}

		public static UnityEngine.Color FromHex(string hex) 
		{
			int hexNumber = System.Convert.ToInt32(hex, 16);
			int num1 = (hexNumber >> 16) & 0xFF;
			int num2 = (hexNumber >> 8) & 0xFF;
			int num3 = hexNumber & 0xFF;
			return new UnityEngine.Color(((float)num1 / 255f), ((float)num2 / 255f), ((float)num3 / 255f));
		}

		public static string ToHex(UnityEngine.Color color) 
		{
			string result = UnityEngine.Mathf.RoundToInt(color.r * 255f).ToString("X2") + 
				UnityEngine.Mathf.RoundToInt(color.g * 255f).ToString("X2") + 
				UnityEngine.Mathf.RoundToInt(color.b * 255f).ToString("X2");

			return result;
		}

	}
}
