using System;
using System.Globalization;

namespace Torvomex.Library
{
   

  /// <summary>
  /// Sigdigits - routine to round numbers to N significant digits with right padded zeros
  /// </summary>
  public static class SigDigits
  {
	/// <summary> 
	/// 
	/// Method ToSigDigits(double value, int numDigits)
	/// 
	/// </summary>
    /// <param name="value">Number to convert to significant digits</param>
    /// <param name="numDigits">Number of digits of precision</param>
    /// <returns>string</returns>
	public static string ToSigDigits(double value, int numDigits)
	{
	    string leftNum = string.Empty;
	    string asDec = string.Empty;

	    try
	    {
	        // G rounds to numDigits significant digits: 1234.5678 with 3 gives 1.23E+03, read back
	        // as 1230.
	        string format = "{0:G" + numDigits.ToString() + "}";
	        asDec = Convert.ToDouble(string.Format(format, value)).ToString("F99");
	        // Whole numbers keep a trailing point here: 1230 becomes "1230.".
	        asDec = asDec.TrimEnd('0');
	        leftNum = asDec.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "");
	        leftNum = leftNum.TrimStart('0');
	        leftNum = leftNum.Replace("-", "");
	        // Trimmed again because a leading minus hid the zeros: -0.5 gives "-05" before the
	        // sign goes.
	        leftNum = leftNum.TrimStart('0');
	        if (numDigits > leftNum.Length)
	        {
	            // Pads to numDigits: 0.5 with 3 becomes "0.500", 2 becomes "2.00".
	            asDec += new string('0', numDigits - leftNum.Length);
	        }
	    }
	    catch (Exception)
	    {
	        // Any failure returns an empty string instead of throwing.
	        asDec = string.Empty;
	    }

	    return asDec;
	}
	
} // end of class
} // end of name space
