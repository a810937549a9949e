using System.Text.RegularExpressions;

namespace Torvomex.Library
{
    /// <summary>
    /// Text transforms.
    /// </summary>
    public static class Transforms
    {
        /// <summary>
        /// The first decimal number in the text, e.g. "V1.20 build 3" gives "1.20"; "" when there is none.
        /// </summary>
        public static string ExtractFloat(string text)
        {
            if (text == null)
                return "";
            return Regex.Match(text, @"[-+]?\d+(\.\d+)?").Value;
        }
    }
}
