using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Torvomex.Library
{
	public class BarChart : Control
	{
		protected Brush m_shadowBrush = new SolidBrush(Color.FromArgb( 64, 0, 0, 0));
		
		private RectangleF _HighLimitTextArea = new RectangleF();
		private RectangleF _LowLimitTextArea = new RectangleF();
		/// <summary>
		/// Starting at infinity makes the first auto-adjust ratio (range / infinity) zero, which is
		/// below the threshold, so the first paint always rescales.
		/// </summary>
		private double _PrevBarMax = Double.PositiveInfinity;
		private double _PrevBarMin;
		private double _rescaleHigh = 0.98;
		/// <summary>
		/// Auto-adjust rescale hysteresis: the axis is rebuilt only if the new range falls under
		/// 45% or exceeds 98% of the previous one, or moves past its bounds.
		/// </summary>
		private double _rescaleLow = 0.45;
		private List<BarItem> bars = new List<BarItem>();
		private double barMaximum = 100;
		private double barMinimum;
		public bool yScaleOnRight;
		public string yScaleFormat = "#0.00";
		public string yUnits;
		public string barFormat = "#0.00";
		private bool m_autoAdjust;
		private uint m_BaseTicSteps = 10;
		private bool m_disabled;
		private double m_GuardBand = 5;
		private double m_limitMax = Double.PositiveInfinity;
		private double m_limitMin = Double.NegativeInfinity;
		private double m_TickInterval;
		private uint m_TicSteps;
		private bool m_zeroLimitsRange = true;
		private Color m_DataInRangeColour = Color.CadetBlue;
		private Color m_DataOutOfRangeColour = Color.Firebrick;
		private Color m_AvgTotalInRangeColour = Color.SteelBlue;
		private Color m_AvgTotalOutOfRangeColour = Color.Red;
		private Color m_DisabledBarColour = Color.LightGray;
		private bool m_TopBarAvgTotal = false;
		private uint m_OverlayIndex = 0x0;
		private Color m_OverlayColour = Color.Orange;
		private BarItem m_OverlayBar = null;
		private bool m_ShowOverlayBar = false;
		private System.ComponentModel.IContainer components;

		public BarChart()
		{
			InitializeComponent();
			
			//make this construct a double buffered control
			DoubleBuffered = true;
			
			SuspendLayout();
			Size = new Size(372, 228);
			
			Resize += new EventHandler(SimpleChart_Resize);
			ResumeLayout(false);
			
			m_TicSteps = m_BaseTicSteps;
		}
		
		public List<BarItem> Bars {
			get { return bars; }
			set {
				bars = value;
				RebuildChart();
			}
		}
		
		public double Minimum {
			get { return barMinimum; }
			set {
				barMinimum = value;
				RebuildChart();
			}
		}
		
		public double Maximum {
			get { return barMaximum; }
			set {
				barMaximum = value;
				RebuildChart();
			}
		}

		/// <summary>
		///   An increase in graph range used to reduce scale jittering
		///   when for instance a sample is taken every 5 seconds and results
		///   are generally within 0.60nm to 0.65nm    
		/// </summary> 
		public double GuardBand {
			get { return m_GuardBand; }
			set {
				// Clamped to 0 to 10 percent of the data span.
				m_GuardBand = Math.Max(0,Math.Min(value, 10));
				RebuildChart();
			}
		}
		
		public double RescaleThreshold {
			get { return _rescaleLow; }
			set {
				// Clamped to 0.2 to 0.7; the upper threshold stays fixed at 0.98.
				_rescaleLow = Math.Max(0.2, Math.Min(value, 0.7));
				RebuildChart();
			}
		}
		
		public bool AutoAdjust {
			get { return m_autoAdjust; }
			set {
				m_autoAdjust = value;
				RebuildChart();
			}
		}

		/// <summary>
		///  Number of segments to divide the y-axis into.
		/// </summary>
		public uint NumIntervals {
			get { return m_BaseTicSteps; }
			set {
				m_BaseTicSteps = value;
				RebuildChart();
			}
		}
		
		public bool Disabled {
			get { return m_disabled; }
			set {
				// Repaints only on an actual change.
				if (m_disabled != value) {
					m_disabled = value;
					RebuildChart();
				}
			}
		}
		
		/// <summary>
		///generic limits
		/// </summary>
		public void SetLimits(double min, double max) {
			m_limitMin = min;
			m_limitMax = max;
			//If the limits are all 0.0 then we lose lineage with the mean level that is else 
			//drawn with the highest bar.
			if( min==0.0 && max==0.0 ) {
				m_zeroLimitsRange = true;
			}
			else {
				m_zeroLimitsRange = false;
			}

			// A single infinite limit also counts as no limits, so one-sided limits are never
			// drawn or used for colouring.
			if( m_limitMin == double.NegativeInfinity || m_limitMax == double.PositiveInfinity ) {
				m_zeroLimitsRange = true;
			}

			RebuildChart();
		}

		/// <summary>
		/// Default colours
		/// </summary>
		public Color DataInRangeColour {
			get { return m_DataInRangeColour; }
			set {
				m_DataInRangeColour = value;
				RebuildChart();
			}
		}

		/// <summary>
		/// Alarm colours
		/// </summary>
		public Color DataOutOfRangeColour {
			get { return m_DataOutOfRangeColour; }
			set {
				m_DataOutOfRangeColour = value;
				RebuildChart();
			}
		}

		/// <summary>
		/// Average colours
		/// </summary>
		public Color AvgTotalInRangeColour {
			get { return m_AvgTotalInRangeColour; }
			set {
				m_AvgTotalInRangeColour = value;
				RebuildChart();
			}
		}

		/// <summary>
		/// Out of range Average colours
		/// </summary>
		public Color AvgTotalOutOfRangeColour {
			get { return m_AvgTotalOutOfRangeColour; }
			set {
				m_AvgTotalOutOfRangeColour = value;
				RebuildChart();
			}
		}
		/// <summary>
		/// The last bar on the chart is the average / total
		/// </summary>
		public bool TopBarAvgTotal {
			get { return m_TopBarAvgTotal; }
			set {
				// Unlike the other setters this does not repaint; the change shows on the next
				// paint.
				m_TopBarAvgTotal = value;
			}
		}
		
		//disabled colour
		public Color DisabledBarColour {
			get { return m_DisabledBarColour; }
			set {
				m_DisabledBarColour = value;
				RebuildChart();
			}
		}
		
		public void ClearLimits() {
			m_limitMin = double.NegativeInfinity;
			m_limitMax = double.PositiveInfinity;
			RebuildChart();
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			//we now use a standard brush to paint background
			Brush backgroundBrush = new SolidBrush(base.BackColor);
			e.Graphics.FillRectangle(backgroundBrush, e.ClipRectangle);
			backgroundBrush.Dispose();
		}		
		
		/// <summary>
		/// Keeps the designer from writing the Bars list into generated code.
		/// </summary>
		public bool ShouldSerializeBars()
		{
			return false;
		}
		
		public void RebuildChart()
		{
			// Setters only queue a repaint; all scaling is recomputed in OnPaint.
			Invalidate();
		}

		/// <summary>
		/// Add to allow seperate supplementary bar to be included - typically useful for average or total bar
		///  Index of bar showing it
		/// </summary>
		public uint OverlayIndex {
			get { return m_OverlayIndex; }
			set {
				// One-based: 0 turns the overlay off and Count selects the last bar.
				if (value <= bars.Count) {
					m_OverlayIndex = value;
					RebuildChart();
				}
				else {
					throw new ArgumentException("Must use an already defined bar index number", "OverlayIndex");
				}
			}
		}
		/// <summary>
		/// Height of overlay bar
		/// </summary>
		public BarItem OverlayBar {
			get { return m_OverlayBar; }
			set {
				// Null is ignored and keeps the previous overlay; ShowOverlayBar hides it instead.
				if (value != null) {
					if (value.Value >= 0) {
						m_OverlayBar = value;
						RebuildChart();
					}
					else {
						throw new ArgumentException("Negative data range is meaningless", "OverlayBar");
					}
				}
			}
		}
		
		public Color OverlayColor {
			get { return m_OverlayColour; }
			set {
				m_OverlayColour = value;
				RebuildChart();
			}
		}
		
		public bool ShowOverlayBar {
			get { return m_ShowOverlayBar; }
			set {
				m_ShowOverlayBar = value;
				RebuildChart();
			}
		}

		private void PaintBars(PaintEventArgs e, Rectangle rectBars)
		{
			if (bars.Count == 0) {
				return;
			}
			
			//save clipping region.
			Region savedRegion = e.Graphics.Clip;
			
			//Make clipping region to easily remove any drop shadow
			e.Graphics.Clip = new Region(rectBars);
			
			// One rectangle per bar in bar order, plus the overlay rectangle inserted straight
			// after the bar at m_OverlayIndex.
			List<Rectangle> sets = new List<Rectangle>();
			
			try {
				uint i = 0;
				// Integer division leaves the remainder unused at the right, e.g. 370 px over 6
				// bars gives 61 px each with 4 px spare.
				int width = rectBars.Width / bars.Count;
				int left = rectBars.Left + 2;

				foreach (BarItem bar in bars) {
					i++;

					//Calculate Upper left hand corner of bar and width /height.
					double scale;
					int l;
					if (bar.Enabled) {
						// Equal bounds would divide by zero, so such bars get no height.
						if (barMaximum != barMinimum) {
							scale = ((bar.Value - barMinimum) / (barMaximum - barMinimum));
						}
						else {
							scale = 0;
						}
						
						l = (int)(scale * rectBars.Height);
					}
					else {
						scale = 0;
						l = 0;
					}
					
					// Screen y grows downward, so the top is the bottom edge minus the bar height.
					int top = (rectBars.Height - l) + rectBars.Top;
					
					// Added -4/-12, width was 1 pixel too long
					sets.Add(new Rectangle(left, top, width - 4, l));
					
					//See if this is the overlay bar
					if (i == m_OverlayIndex) {
						if (m_ShowOverlayBar && m_OverlayBar != null && barMaximum != barMinimum) {
							// The overlay is a length, not a position, so minimum is not
							// subtracted: on a 0.5 to 1.0 axis a 0.1 overlay takes 20% of the
							// height.
							double scaledoverlay = (m_OverlayBar.Value ) / (barMaximum - barMinimum);
							l = (int)(scaledoverlay * rectBars.Height);
							
						}
						else {
							scale = 0;
							l = 0;
						}
						
						// Centres the overlay on the top of its bar, reaching half its length
						// above and below.
						top = top - (l / 2);
						
						//plot the identified bar as no over the middle of the bar
						// Added +4/-12, width was 1 pixel too long
						sets.Add(new Rectangle(left + 4, top, width - 12, l));
					}
					
					left = left + width;
				}

				//draw shadows
				foreach (Rectangle setR in sets) {
					Rectangle shadowR = setR;
					shadowR.Offset(0, 0);
					e.Graphics.FillRectangle(m_shadowBrush, shadowR);
				}
				
				//Draw bars
				int count = 1;
				foreach (Rectangle curR in sets) {
					
					if (Disabled) {
						//draw the bars using the 'disabled colour' format
						e.Graphics.FillRectangle(new SolidBrush(m_DisabledBarColour), curR);
					}
					else if (m_OverlayIndex > 0 && count == m_OverlayIndex + 1) {
						//if the overlay index is set then this should be drawn in the 'overlay' colour...and should be always shown
						e.Graphics.FillRectangle(new SolidBrush(m_OverlayColour), curR);
					}
					else {
						
						//Work out what 'top' set should look like (if any) and if the limits have been breeched return a different colour
						int barNum = (m_OverlayIndex > 0 && count > m_OverlayIndex + 1) ? count - 1 : count;
						double val = bars[barNum - 1].Value;
						// In average/total mode the last bar uses the average colours instead of
						// the data colours.
						if (barNum == bars.Count && m_TopBarAvgTotal) {
							if (val < m_limitMin || val > m_limitMax) {
								//so the out-of-limit value is shown differently
								if (m_zeroLimitsRange == false) {
									//raw average in out-of-range colour
									e.Graphics.FillRectangle(new SolidBrush(m_AvgTotalOutOfRangeColour), curR);
								}
								else {
									//raw in-range colour
									e.Graphics.FillRectangle(new SolidBrush(m_AvgTotalInRangeColour), curR);
								}
							}
							else {
								//raw in-range colour
								e.Graphics.FillRectangle(new SolidBrush(m_AvgTotalInRangeColour), curR);
							}
						}
						else {
							//else we are not the 'average' or top set...a normal regular colour
							//throw this out if both limits are 0.0 and mean level shown in highest bar.
							if (val < m_limitMin || val > m_limitMax) {
								//so the out-of-limit value is shown differently
								if (m_zeroLimitsRange == false) {
									//raw out-of-range colour
									e.Graphics.FillRectangle(new SolidBrush(m_DataOutOfRangeColour), curR);
								}
								else {
									//raw in-range colour
									e.Graphics.FillRectangle(new SolidBrush(m_DataInRangeColour), curR);
								}
							}
							else {
								//raw in-range colour
								e.Graphics.FillRectangle(new SolidBrush(m_DataInRangeColour), curR);
							}
						}
					}
					
					count++;
				}
				
				//draw limit bars if the data allows
				_LowLimitTextArea = new RectangleF(new Point(0, 0), new Size(1, 1));
				//no stray outputs below graph
				if (m_limitMin != double.NegativeInfinity && m_zeroLimitsRange == false) {
					double scalemin;
					if (barMaximum != barMinimum) {
						scalemin = ((m_limitMin - barMinimum) / (barMaximum - barMinimum));
					}
					else {
						scalemin = 0;
					}
					
					// Same scaling as the bars, so the line meets the top of a bar of equal value.
					int limitline = (int)(scalemin * rectBars.Height);
					int limitlinetop = (rectBars.Height - limitline) + rectBars.Top;
					
					Pen linepen = new Pen(Color.Black);
					linepen.DashStyle = DashStyle.Dot;
					e.Graphics.DrawLine(linepen, new Point(rectBars.Left, limitlinetop), new Point(rectBars.Right, limitlinetop));
					//mark limits with numeric value...unless below zero
					//or if mean level (set mins to zero); mean level drawn in
					//bar denominated by highest value including outliers (mean might be below that).
					if (m_limitMin > 0) {
						//our standard number format leaving space for typical lim
						Region currentregion = e.Graphics.Clip;
						// The label sits in the axis margin outside the bar clip, so the original
						// clip is restored while drawing it.
						e.Graphics.Clip = savedRegion;

						string limString = m_limitMin.ToString(yScaleFormat);
						SizeF limStringsize = e.Graphics.MeasureString(limString, Font);
						
						int xstart = yScaleOnRight ? rectBars.Right + 1 : rectBars.Left - (int)limStringsize.Width;
						Point limStringStart = new Point(xstart, (limitlinetop - (int)limStringsize.Height / 2));
						Brush strBrush = Brushes.DarkBlue;
						
						e.Graphics.DrawString(limString, Font, strBrush, limStringStart);
						
						e.Graphics.Clip = currentregion;
						// Recorded so OnPaint leaves out axis labels and ticks that would overlap
						// this label.
						_LowLimitTextArea = new RectangleF(limStringStart, limStringsize);
					}
				}
				
				_HighLimitTextArea = new RectangleF(new Point(0, 0), new Size(1, 1));
				if (m_limitMax != double.PositiveInfinity && m_zeroLimitsRange == false) {
					double scalemax;
					if (barMaximum != barMinimum) {
						scalemax = ((m_limitMax - barMinimum) / (barMaximum - barMinimum));
					}
					else {
						// With equal bounds the high limit line goes to the top and the low limit
						// line to the bottom.
						scalemax = 1;
					}
					
					int limitline = (int)(scalemax * rectBars.Height);
					int limitlinetop = (rectBars.Height - limitline) + rectBars.Top;
					
					Pen linepen = new Pen(Color.Black);
					linepen.DashStyle = DashStyle.Dot;
					e.Graphics.DrawLine(linepen, new Point(rectBars.Left, limitlinetop), new Point(rectBars.Right, limitlinetop));
					if( m_limitMax > 0.0 ) {
						//mark limits with numeric value
						{
							Region currentregion = e.Graphics.Clip;
							e.Graphics.Clip = savedRegion;

							string limString = m_limitMax.ToString(yScaleFormat);
							SizeF limStringsize = e.Graphics.MeasureString(limString, Font);
							
							int xstart = yScaleOnRight ? rectBars.Right + 1 : rectBars.Left - (int)limStringsize.Width;
							Point limStringStart = new Point(xstart, (limitlinetop - (int)limStringsize.Height / 2));
							Brush strBrush = Brushes.DarkBlue;
 							
							e.Graphics.DrawString(limString, Font, strBrush, limStringStart);
							e.Graphics.Clip = currentregion;
							_HighLimitTextArea = new RectangleF(limStringStart, limStringsize);
						}
					}
				}
			}
			catch {
				//restore clip area
				e.Graphics.Clip = savedRegion;
				// The clip is restored before rethrowing so the caller's Graphics is left as it
				// was.
				throw;
			}
			
			//restore clip area
			e.Graphics.Clip = savedRegion;
			
			//Draw values onto bars
			int valnum = 0;
			int setnum = 0;
			
			foreach (Rectangle curR in sets) {
				bool isOverlay = m_OverlayIndex > 0 && setnum == m_OverlayIndex;
				setnum++;
				if (isOverlay) {
					continue;
				}
				// sets can hold one more entry than bars (the overlay); the guard stops indexing
				// past bars.
				if (valnum < bars.Count) {
					string downString = bars[valnum].Enabled ? bars[valnum].Value.ToString(barFormat) : " ";
					// Values are written under the bars, in the strip OnPaint keeps free below the
					// bar area.
					Point startPoint = new Point(curR.Left, curR.Bottom);
					
					//make sure value is centred above each bar
					SizeF sizeA = e.Graphics.MeasureString(downString, Font);
					startPoint.X += (int)((curR.Width - sizeA.Width) / 2);
					
					//use colours according to disabled status
					Brush valBrush = Brushes.Black;
					
					if (Disabled || bars[valnum].Enabled == false) {
						valBrush = Brushes.Gray;
					}
					else if (bars[valnum].Value < m_limitMin || bars[valnum].Value > m_limitMax) {
						if (m_zeroLimitsRange == false) {
							valBrush = Brushes.Red;
						}
					}
					e.Graphics.DrawString(downString, Font, valBrush, startPoint);
				}
				
				valnum++;
			}
		}
		
		
		private void SimpleChart_Resize(object sender, EventArgs e)
		{
			RebuildChart();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			
			if (m_autoAdjust) {
				ScaleLimits scale = new ScaleLimits();
				
				double high = double.NegativeInfinity;
				double low = double.PositiveInfinity;
				
				foreach (BarItem item in bars) {
					if (item.Enabled) {
						if (item.Value > high) {
							high = item.Value;
						}
						if (item.Value < low) {
							low = item.Value;
						}
					}
				}
				
				//if an overlay bar is defined...then we should adjust our height and graph area according to this
				if (m_OverlayBar != null && m_ShowOverlayBar && m_OverlayIndex > 0 && m_OverlayIndex <= bars.Count) {
					//we are 'showing the overlay bar' and we have an overlay bar index >0
					//the task now is to offset the overall height...as if it had a higher or lower value than it really has
					double adjvalue = bars[(int)m_OverlayIndex - 1].Value + (m_OverlayBar.Value / 2);
					if ((adjvalue) > high) {
						high = adjvalue;
					}
					
					adjvalue = bars[(int)m_OverlayIndex - 1].Value - (m_OverlayBar.Value / 2);
					if ((adjvalue) < low) {
						low = adjvalue;
					}
				}
				
				// In zero-range mode the limit fields are overwritten with the data extremes on
				// each paint, so earlier limits are lost until SetLimits is called again.
				if (m_zeroLimitsRange == true) {
					//if set to true then the limits are ignored and the max val influences the limits (rather than min-max)
					m_limitMax = high;
					m_limitMin = low;
				}
				else {
					//limits may form the high and low base line constraints...
					if ((m_limitMax > high) && (m_limitMax < double.PositiveInfinity)) {
						high = m_limitMax;
					}
					
					if ((m_limitMin < low) && (m_limitMin > double.NegativeInfinity)) {
						low = m_limitMin;
					}
				}
				
				// Pads the span by GuardBand percent: data 0.60 to 0.65 at 5% gives 0.5975 to
				// 0.6525.
				double guard = (high - low) * (m_GuardBand / 100);
				barMaximum = (high + guard);
				// The auto-adjusted lower bound is never below zero.
				barMinimum = Math.Max(0, low - guard);
				// A zero or invalid span (all values equal, or no enabled bars) is widened by the
				// guard percentage of the maximum: all values 2 at 5% gives 1.9 to 2.1. Near zero
				// or with no enabled bars the axis falls back to 0 to 1.
				if (!(barMaximum - barMinimum > 0)) {
					if (barMaximum > double.Epsilon) {
						double dBarAutoAdjustAddition = barMaximum * (m_GuardBand / 100);
						barMaximum = barMaximum + dBarAutoAdjustAddition;
						barMinimum = Math.Max(0, barMinimum - dBarAutoAdjustAddition);
					}
					else {
						barMaximum = 1;
						barMinimum = 0;
					}
				}
				
				// Example: a previous axis of 0 to 10 and a new span of 0 to 3 gives 0.3, below
				// 0.45, so the axis is rebuilt.
				double redraw = (barMaximum - barMinimum) / (_PrevBarMax - _PrevBarMin);
				if (redraw < _rescaleLow || redraw > _rescaleHigh || barMaximum >= _PrevBarMax || barMinimum <= _PrevBarMin) {
					scale.High = Math.Max(high, barMaximum);
					scale.Low = Math.Min(low, barMinimum);

					scale.Steps = m_BaseTicSteps;
					barMaximum = scale.Upper;
					barMinimum = scale.Lower;
					m_TickInterval = scale.Interval;
					m_TicSteps = scale.BestSteps;
					//store values so we don't jitter around edges...
					_PrevBarMin = barMinimum;
					_PrevBarMax = barMaximum;
				}
				else {
					//...continue with previous bounds + guard
					barMinimum = _PrevBarMin;
					barMaximum = _PrevBarMax;
				}
			}
			else {
				m_TicSteps = m_BaseTicSteps;
				// Manual mode divides the fixed span evenly: 0 to 100 over 10 steps gives 10.
				m_TickInterval = (barMaximum - barMinimum) / m_TicSteps;
			}

			Rectangle rect = new Rectangle(0, 0, Width, Height);
			
			Point minPoint = new Point();
			Point maxPoint = new Point();
			
			// Read after auto-adjust so the labels show the bounds actually used.
			string minString = Minimum.ToString(yScaleFormat);
			string maxString = Maximum.ToString(yScaleFormat);
			
			SizeF minSize = e.Graphics.MeasureString(minString, Font);
			SizeF maxSize = e.Graphics.MeasureString(maxString, Font);
			
			int localHeight = Height;
			SizeF unitsSize = e.Graphics.MeasureString("1", Font);
			
			//reduce the height by the yScaleUnits Height
			rect.Height -= (int)Math.Ceiling(unitsSize.Height);
			localHeight -= (int)Math.Ceiling(unitsSize.Height);
			
			int twidth = (int)minSize.Width;
			
			if (maxSize.Width > twidth) {
				twidth = (int)maxSize.Width;
			}
			
			twidth += 1;
			
			if (yScaleOnRight) {
				minPoint.X = Width - (int)minSize.Width;
				minPoint.Y = localHeight - (int)minSize.Height * 2 / 3 - 1;
				
				maxPoint.X = Width - (int)maxSize.Width;
				maxPoint.Y = 0;
			}
			else {
				minPoint.X = twidth - (int)minSize.Width;
				minPoint.Y = localHeight - (int)minSize.Height * 2 / 3 - 1;
				
				maxPoint.X = twidth - (int)maxSize.Width;
				maxPoint.Y = 0;
				
				// Reserves room on the left for the widest of the min and max labels.
				rect.X += twidth;
			}
			
			rect.Width -= twidth;
			
			Pen pen = new Pen(Color.Black, 1);
			
			if (yScaleOnRight) {
				e.Graphics.DrawLine(pen, rect.Right, rect.Bottom, rect.Right, rect.Top);
				e.Graphics.DrawLine(pen, rect.Left, rect.Bottom, rect.Left, rect.Top);
			}
			else {
				e.Graphics.DrawLine(pen, rect.Left, rect.Bottom, rect.Left, rect.Top);
			}
			
			
			//bottom
			e.Graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
			
			//get paintable area...
			Rectangle rectBars = rect;
			// Keeps the bars inside the axis lines.
			rectBars.Width -= (int)pen.Width;
			rectBars.Height -= (int)pen.Width;
			
			if (!yScaleOnRight) {
				rectBars.X += (int)pen.Width;
			}
			
			// Must run before the labels and ticks below, because it sets the limit text areas
			// they are tested against.
			PaintBars(e, rectBars);
			
			// Limits are painted by paint routine as it does the scale factoring
			RectangleF minRectangle = new RectangleF(minPoint, minSize);
			if (minRectangle.IntersectsWith(_LowLimitTextArea) || minRectangle.IntersectsWith(_HighLimitTextArea)) {
				
			}
			else {
				e.Graphics.DrawString(minString, Font, m_disabled?Brushes.Gray:Brushes.Black, minPoint);
			}
			
			RectangleF maxRectangle = new RectangleF(maxPoint, maxSize);
			if (maxRectangle.IntersectsWith(_LowLimitTextArea) || maxRectangle.IntersectsWith(_HighLimitTextArea)) {
				
			}
			else {
				e.Graphics.DrawString(maxString, Font, m_disabled?Brushes.Gray:Brushes.Black, maxPoint);
			}
			
			//draw ticks
			Point point = new Point();

			Font numberFont = new Font("Arial", 6.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			
			string outString = "";
			
			int xStart = yScaleOnRight ? rect.Right : rect.Left;
			// Tick length of 5 px, pointing outward from whichever side holds the scale.
			int xEnd = yScaleOnRight ? 5 : -5;
			
			// Runs from 1 to steps - 1; the two ends are covered by the min and max labels.
			for (uint tick = 1; tick < m_TicSteps; tick++) {
				double value = (tick * m_TickInterval) + barMinimum;
				double scale = (value - barMinimum) / (barMaximum - barMinimum);
				int l = (int)(scale * rect.Height);
				int yy = (rect.Height - l) + rect.Top;
				
				RectangleF tickMark = new RectangleF(new Point(xStart + xEnd, yy), new SizeF(xEnd, 1));
				if (tickMark.IntersectsWith(_LowLimitTextArea) || tickMark.IntersectsWith(_HighLimitTextArea)) {
					
				}
				else {
					e.Graphics.DrawLine(pen, xStart + xEnd, yy, xStart, yy);
				}

				outString = value.ToString(yScaleFormat);
				SizeF outSize = e.Graphics.MeasureString(outString, numberFont);
				point.X = xStart + xEnd + (int)(yScaleOnRight ? 0 : -outSize.Width);
				point.Y = yy - (int)outSize.Height / 2;
				
				
				RectangleF textZone = new RectangleF(point, outSize);
				if (textZone.IntersectsWith(_LowLimitTextArea) || textZone.IntersectsWith(_HighLimitTextArea)) {
					
				}
				else {
					e.Graphics.DrawString(outString, numberFont, Brushes.Black, point);
				}
			}
			
			if (yUnits != null) {
				SizeF unitsVerticalSize = e.Graphics.MeasureString(yUnits, Font);
				Point unitsYLocation;
				if (yScaleOnRight) {
					unitsYLocation = new Point(rect.Height / 2 - ((int)unitsVerticalSize.Width / 2) - Height, Width - (int)unitsVerticalSize.Height - 0);
				}
				else {
					unitsYLocation = new Point(rect.Height / 2 - ((int)unitsVerticalSize.Width / 2) - Height, 0);
				}
				// After rotating by -90 a point (x, y) lands at device (y, -x), so x is negative
				// and runs up the height while y gives the horizontal position.
				e.Graphics.RotateTransform(-90);
				e.Graphics.DrawString(yUnits, Font, m_disabled?Brushes.Gray:Brushes.Black, unitsYLocation); 
				// Undoes the rotation for later drawing.
				e.Graphics.RotateTransform(90);
			}
			
			//tidy up...
			pen.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.TabStop = false;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
