using System;

namespace Torvomex.Library
{
	/// <summary>
	/// Axis scaling: from a data range and a wished number of steps, a round interval
	/// (1, 2 or 5 times a power of ten) and the bounds that it divides evenly,
	/// e.g. 0.3 to 9.2 in 5 steps gives 0 to 10 in steps of 2.
	/// </summary>
	public class ScaleLimits
	{
		public double High { get; set; }
		public double Low { get; set; }
		public uint Steps { get; set; }

		public double Interval
		{
			get
			{
				double span = High - Low;
				if (!(span > 0))
					span = Math.Abs(High) > 0 ? Math.Abs(High) : 1;
				double raw = span / Math.Max(1u, Steps);
				double power = Math.Pow(10, Math.Floor(Math.Log10(raw)));
				double fraction = raw / power;
				double nice = fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10;
				return nice * power;
			}
		}

		public double Lower
		{
			get { return Math.Floor(Low / Interval) * Interval; }
		}

		public double Upper
		{
			get
			{
				double upper = Math.Ceiling(High / Interval) * Interval;
				return upper > Lower ? upper : Lower + Interval;
			}
		}

		public uint BestSteps
		{
			get { return (uint)Math.Round((Upper - Lower) / Interval); }
		}
	}
}
