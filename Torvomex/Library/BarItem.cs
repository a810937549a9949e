/*
 * Holds one bar's numeric value and an enabled flag, which defaults to true; the chart draws
 * disabled bars at zero height and leaves them out of auto-scaling.
 */
using System;

namespace Torvomex.Library
{
	[Serializable]
	public class BarItem
	{
		private double barValue;
		
		public double Value {
			get { return barValue; }
			set {
				barValue = value;
			}
		}
		
		private bool _enabled = true;
		
		public bool Enabled {
			get { return _enabled; }
			set {
				_enabled = value;
			}
		}
		
		public BarItem()
		{
		}

		public BarItem (double value) {
			this.Value = value;
		}
	}
}
