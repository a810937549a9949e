using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Torvomex.Library
{
    /// <summary>Simple LED control.</summary>
    /// <remarks>
    /// Simple control to display 2 state items, the state of which is driven through the Value
    /// property exposed by the control. The state of the LED can be made to reflect element status, 
    /// for example communication status, On/Off, As defined by the .Net class
    /// <see cref="Torvomex.Library.SimpleLED+States">States</see>.
    /// </remarks>
    public class SimpleLED : UserControl
    {
        /// <summary>LED States.</summary>
        public enum States 
        {
            /// <summary>Disabled.</summary>
            Disabled,
            /// <summary>Off.</summary>
            Off,
            /// <summary>OK.</summary>
            OK,
            /// <summary>Error.</summary>
            Error,
            /// <summary>Warning.</summary>
            Warning
        };

        #region Member Variables.
        private IContainer components;
        private int m_LedSize = 10;
        private int m_RimSize = 2;
        private States m_State = States.Off;
        /// <summary>
        /// Must match the color for the initial m_State, because the Value setter recomputes the
        /// color only when the state changes.
        /// </summary>
        private Color ledColor = Color.Black;
        #endregion
        
        #region Constructor
        /// <summary>Default Constructor.</summary>
        public SimpleLED()
        {
            InitializeComponent();
        }
        #endregion

        #region Public Method Implementation
        /// <summary>LED Size.</summary>
        /// <value><b>int</b>: value, LED Size in pixels.</value>
        /// <remarks>Default value is 10 pixels.</remarks>
        public int LedSize
        {
            get
            {
                return( m_LedSize );
            }
            set
            {
                // Unlike RimSize, this value is stored without any range limit.
                m_LedSize = value;
            }
        }

        /// <summary>Rim size.</summary>
        /// <value><b>int</b>: value, rim size in pixels.</value>
        /// <remarks>The value is limited to the range 0 to 10.</remarks>
        public int RimSize
        {
            get
            {
                return m_RimSize;
            }
            set
            {
                // Clamped to 0..10, so 15 is stored as 10 and -3 as 0.
                m_RimSize = Math.Max( 0, Math.Min( 10, value ) );
            }
        }

        /// <summary>State of LED.</summary>
        /// <value>
        /// <b>States</b> : value. The State of the LED. As described by the 
        /// <see cref="Torvomex.Library.SimpleLED+States">States</see> enumerator.
        /// </value>
        /// <remarks>
        /// Sets the state of the LED.
        /// </remarks>
        /// <exception>
        /// Exception <b>InvalidEnumArgumentException</b> is thrown if the specified State value is 
        /// not a valid state. 
        /// </exception>
        public States Value
        {
            get
            {
                return m_State;
            }
            set
            {
                // Setting the current state again does nothing and triggers no repaint.
                if (value != m_State)
                {
                    m_State = value;
                    switch (m_State)
                    {
                        case States.Disabled:
                        case States.Off:
                            ledColor = Color.Black;
                            break;

                        case States.OK:
                            ledColor = Color.FromArgb( 255, 0, 255, 0 );
                            break;

                        case States.Error:
                            ledColor = Color.Red;
                            break;

                        case States.Warning:
                            ledColor = Color.Orange;
                            break;

                        // Reached only by values cast from outside the enum, such as (States)7.
                        default:
                            throw new InvalidEnumArgumentException(
                                "Bad state value in SimpleLED: " + m_State.ToString() );
                    } // End Switch
                    Invalidate();
                } // End If
            }
        }
        #endregion

        #region Protected Method Implementation
        /// <summary>Cleanup after ourselves.</summary>
        /// <param name="disposing">Dispose flag.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private Method Implementation
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SingleLed
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SingleLed";
            this.Size = new System.Drawing.Size( 51, 48 );
            this.ResumeLayout( false );
        }
        #endregion

        #region Virtual Method Overrides
        /// <summary>Paint the LED.</summary>
        protected override void OnPaint( PaintEventArgs e )
        {
            Size sz = Size;
            Int32 w = sz.Width, h = sz.Height;

            Graphics gr = e.Graphics;
            gr.SmoothingMode = SmoothingMode.AntiAlias;

            // Integer division drops a pixel for odd sizes: a LedSize of 11 gives radius 5 and a
            // diameter of 10.
            Int32 centerx = w / 2, centery = h / 2, radius = m_LedSize / 2;

            Rectangle bounds = new Rectangle( centerx - radius, centery - radius, radius * 2, radius * 2 );

            // The rim grows the circle outward on every side. With the default 51x48 control,
            // LedSize 10 and rim 2, the bounds become (18,17,14,14).
            bounds.Inflate( m_RimSize, m_RimSize );

            // Each channel is scaled to 90% and alpha stays 255, so OK green (0,255,0) becomes
            // (0,229,0).
            Color ledColorDull = Color.FromArgb( (Int32)( ledColor.R * 0.9 ),
                                                 (Int32)( ledColor.G * 0.9 ),
                                                 (Int32)( ledColor.B * 0.9 ) );

            // Disabled gets the rim and highlight but no fill, while Off is filled black.
            if ( m_State != States.Disabled )
            {
                Brush brush = new LinearGradientBrush( bounds, ledColor, ledColorDull, 45 );
                gr.FillEllipse( brush, bounds );
            }

            Pen BlackPen = new Pen( Color.FromArgb( 128, Color.Black ), 2 );
            Pen shadowPen = new Pen( Color.FromArgb( 64, Color.Black ), 1 );
            // In GDI+, angles run clockwise from the x axis, so this dark arc covers the
            // lower-right half and the fainter one covers the upper-left half.
            gr.DrawArc( BlackPen, bounds, -45, 180 );
            gr.DrawArc( shadowPen, bounds, 135, 180 );
            Pen highlightPen = new Pen( Color.FromArgb( 128, Color.White ), 2 );

            // This inflate also moves the highlight spot below, since it reads the same bounds. By
            // default the bounds become (16,15,18,18).
            bounds.Inflate( 2, 2 );
            gr.DrawArc( highlightPen, bounds, 0, 90 );

            // The spot is one sixth of the bounds, placed a quarter in and then nudged by half its
            // own size. By default it lands at (21,20,3,3).
            Rectangle highlightRect = new Rectangle();
            highlightRect.X = bounds.Left + bounds.Width / 4;
            highlightRect.Y = bounds.Top + bounds.Height / 4;
            highlightRect.Width = bounds.Width / 6;
            highlightRect.Height = bounds.Height / 6;

            highlightRect.X += highlightRect.Width / 2;
            highlightRect.Y += highlightRect.Height / 2;

            Brush brush1 = new SolidBrush( Color.FromArgb( 192, Color.White ) );
            gr.FillEllipse( brush1, highlightRect );
        }
        #endregion

    }
}
