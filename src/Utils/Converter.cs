namespace Obmevel.Utils.Misc
{
	/// <summary>Writes numbers as letters and roman numerals (lower case).</summary>
	public static class Converter
	{
		private static readonly int[] RomanValues = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
		private static readonly string[] RomanDigits = { "m", "cm", "d", "cd", "c", "xc", "l", "xl", "x", "ix", "v", "iv", "i" };

		/// <summary>1 is a, 26 is z, 27 is aa.</summary>
		public static string ToLetterNumber(int number)
		{
			string result = "";
			while (number > 0)
			{
				number -= 1;
				result = (char)('a' + number % 26) + result;
				number /= 26;
			}
			return result;
		}

		/// <summary>4 is iv.</summary>
		public static string ToRomanNumber(int number)
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			for (int i = 0; i < RomanValues.Length; i++)
			{
				while (number >= RomanValues[i])
				{
					result.Append(RomanDigits[i]);
					number -= RomanValues[i];
				}
			}
			return result.ToString();
		}
	}
}
