using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library.ThunderUI
{
	/// <summary>
	/// Touch display of a value and its units, with a type icon. Unless ReadOnlyValue is set, an
	/// Active display with UseNumericPad opens the number pad when touched; a value entered there
	/// is rounded to DecimalPlaces, refused when outside ValueLimits (zero passes with AllowZero),
	/// and otherwise taken and announced by ValueChanged.
	/// </summary>
	public class ThDemand : UserControl
	{
		public enum ControlState { Active, NonActive };

		#region Fields
		private double m_Value;
		private string m_Display = "0";
		private bool m_ShowUnits = true;
		private string m_Units = string.Empty;
		private int m_DecimalPlaces = 2;
		private SIBounds<double> m_ValueLimits;
		private bool m_AllowZero;
		private bool m_ReadOnlyValue;
		private bool m_UseNumericPad;
		private double m_NumPadScale = 1.0;
		private ControlState m_PresentState = ControlState.Active;
		private Image[] m_TypeIcon;
		private Color m_DisabledColour = Color.LightGray;
		private Color m_UnitsColour = Color.SteelBlue;
		#endregion

		public event EventHandler ValueChanged;

		public ThDemand()
		{
			DoubleBuffered = true;
			BackColor = Color.Gainsboro;
		}

		#region Properties
		/// <summary>The value; setting it shows it with DecimalPlaces and the units.</summary>
		public double Value
		{
			get { return m_Value; }
			set
			{
				m_Value = value;
				m_Display = (m_DecimalPlaces >= 0) ? value.ToString("F" + m_DecimalPlaces) : value.ToString();
				m_ShowUnits = true;
				Invalidate();
			}
		}

		/// <summary>Text shown; setting it shows the text as it stands, in place of value and units.</summary>
		public string ValueAndUnits
		{
			get { return m_ShowUnits ? m_Display + " " + m_Units : m_Display; }
			set
			{
				m_Display = value;
				m_ShowUnits = false;
				Invalidate();
			}
		}

		public string units
		{
			get { return m_Units; }
			set { m_Units = value; Invalidate(); }
		}

		public int DecimalPlaces
		{
			get { return m_DecimalPlaces; }
			set { m_DecimalPlaces = value; }
		}

		public SIBounds<double> ValueLimits
		{
			get { return m_ValueLimits; }
			set { m_ValueLimits = value; }
		}

		public bool AllowZero
		{
			get { return m_AllowZero; }
			set { m_AllowZero = value; }
		}

		public bool ReadOnlyValue
		{
			get { return m_ReadOnlyValue; }
			set { m_ReadOnlyValue = value; }
		}

		public bool UseNumericPad
		{
			get { return m_UseNumericPad; }
			set { m_UseNumericPad = value; }
		}

		/// <summary>Size of the number pad relative to its designed size.</summary>
		public double NumPadScale
		{
			get { return m_NumPadScale; }
			set { m_NumPadScale = value; }
		}

		/// <summary>Active displays show BackColor and can be edited; NonActive ones show DisabledColour.</summary>
		public ControlState PresentState
		{
			get { return m_PresentState; }
			set { m_PresentState = value; Invalidate(); }
		}

		/// <summary>Icons indexed by IconFnKeys.State: the Enabled one shows when Active, the Disabled one when not.</summary>
		public Image[] TypeIcon
		{
			get { return m_TypeIcon; }
			set { m_TypeIcon = value; Invalidate(); }
		}

		public Color DisabledColour
		{
			get { return m_DisabledColour; }
			set { m_DisabledColour = value; Invalidate(); }
		}

		public Color UnitsColour
		{
			get { return m_UnitsColour; }
			set { m_UnitsColour = value; Invalidate(); }
		}
		#endregion

		#region Value entry
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (m_UseNumericPad && !m_ReadOnlyValue && m_PresentState == ControlState.Active)
			{
				using (FloatPad pad = new FloatPad())
				{
					pad.Title = m_Units;
					pad.DecimalPlaces = m_DecimalPlaces;
					pad.AllowZero = m_AllowZero;
					if (m_ValueLimits != null)
					{
						pad.Maximum = m_ValueLimits.Upper;
						pad.Minimum = m_ValueLimits.Lower;
					}
					pad.ScaleSizeBy = (float)m_NumPadScale;
					pad.Number = m_Value;
					if (pad.ShowDialog() == DialogResult.OK)
						EnterValue(pad.Number);
				}
			}
		}

		private void EnterValue(double entry)
		{
			if (m_DecimalPlaces >= 0)
				entry = Math.Round(entry, m_DecimalPlaces);
			if (m_ValueLimits != null && !m_ValueLimits.InRange(entry) && !(m_AllowZero && entry == 0))
				return;
			Value = entry;
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}
		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			bool active = (m_PresentState == ControlState.Active) && Enabled;
			e.Graphics.Clear(active ? BackColor : m_DisabledColour);

			int iconIdx = active ? (int)IconFnKeys.State.Enabled : (int)IconFnKeys.State.Disabled;
			int textLeft = 4;
			if (m_TypeIcon != null && iconIdx < m_TypeIcon.Length && m_TypeIcon[iconIdx] != null)
			{
				e.Graphics.DrawImage(m_TypeIcon[iconIdx], 2, 2, Height - 4, Height - 4);
				textLeft = Height;
			}

			Rectangle area = new Rectangle(textLeft, 0, Width - textLeft - 4, Height);
			TextFormatFlags flags = TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis;
			if (m_ShowUnits)
			{
				// Value on the upper two thirds, units beneath in a smaller type.
				int split = Height * 2 / 3;
				TextRenderer.DrawText(e.Graphics, m_Display, Font, new Rectangle(area.X, 0, area.Width, split), ForeColor, flags);
				using (Font unitsFont = new Font(Font.FontFamily, Math.Max(6F, Font.Size * 0.4F)))
				{
					TextRenderer.DrawText(e.Graphics, m_Units, unitsFont, new Rectangle(area.X, split, area.Width, Height - split), m_UnitsColour, flags);
				}
			}
			else
			{
				TextRenderer.DrawText(e.Graphics, m_Display, Font, area, ForeColor, flags);
			}
		}
	}
}
