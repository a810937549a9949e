/*
 * Builds a timestamp string from the clock on each ToString call; the properties choose local or
 * UTC time, whether the date and milliseconds appear, and the separators, which are used only
 * while Delimited is true.
 */
using System;

namespace Torvomex.Library
{
    /// <summary>
    /// The current time as text for log lines, e.g. "2024-03-01 14:05:09.250".
    /// </summary>
    public class TimeStamp
    {
        /// <summary>
        /// UseMilliseconds and UseUTC are left false, so a new instance gives local time to the
        /// whole second.
        /// </summary>
        public TimeStamp()
        {
            Delimited = true;
            DateDelim = "-";
            TimeDelim = ":";
            mSecDelim = ".";
            UseDate = true;
        }

        /// <summary> Whether the delimiters separate the date, time and millisecond fields </summary>
        public bool Delimited { get; set; }
        public string DateDelim { get; set; }
        public string TimeDelim { get; set; }
        public string mSecDelim { get; set; }
        public bool UseDate { get; set; }
        public bool UseMilliseconds { get; set; }
        public bool UseUTC { get; set; }

        public override string ToString()
        {
            // The clock is read once, so every field comes from the same instant and none can
            // straddle a second boundary.
            DateTime now = UseUTC ? DateTime.UtcNow : DateTime.Now;
            string dd = Delimited ? DateDelim : "";
            string td = Delimited ? TimeDelim : "";
            string text = "";
            // Undelimited, the date runs straight into the time with no space, giving fourteen
            // digits such as yyyyMMddHHmmss.
            if (UseDate)
                text = now.ToString("yyyy") + dd + now.ToString("MM") + dd + now.ToString("dd") + (Delimited ? " " : "");
            text += now.ToString("HH") + td + now.ToString("mm") + td + now.ToString("ss");
            if (UseMilliseconds)
                text += (Delimited ? mSecDelim : "") + now.ToString("fff");
            return text;
        }
    }
}
