/*
 * Scales a Windows Forms control tree from a base design resolution (1024x768 unless changed) to
 * the primary screen's resolution. AdaptToScreen records every control's font size, calls the
 * framework's Scale with the width and height ratios, then walks the tree again to shrink or grow
 * fonts by the smaller ratio. The font table exists only while AdaptToScreen runs, so the private
 * helpers work only when called from it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library
{
    public static class Display
    {
        /// <summary>
        /// Only Width and Height are read or written; X and Y stay 0.
        /// </summary>
        static private Rectangle _baseSize = new Rectangle(0, 0, 1024, 768);
        /// <summary>
        /// Control-to-font-size table filled before scaling; AdaptFontSize compares against it to
        /// see which fonts Scale left unchanged.
        /// </summary>
        static private Dictionary<Control, float> m_FontSet;

        static public Point BaseSize
        {
            get { return new Point(_baseSize.Width, _baseSize.Height); }
            set
            {
                _baseSize.Width = value.X;
                _baseSize.Height = value.Y;
            }
        }

        static public void AdaptToScreen(Control container, bool keepAspect)
        {
            Rectangle currentSize = Screen.PrimaryScreen.Bounds;
            m_FontSet = new Dictionary<Control, float>();

            // When the screen matches the base size, nothing is scaled and only the table is
            // created and cleared.
            if (currentSize.Width != _baseSize.Width || currentSize.Height != _baseSize.Height)
            {
                float mx = (float)currentSize.Width / (float)_baseSize.Width;
                float my = (float)currentSize.Height / (float)_baseSize.Height;

                if (keepAspect)
                {
                    // With keepAspect both axes take the smaller ratio, e.g. 1280x1024 over
                    // 1024x768 gives 1.25 and 1.333, so both become 1.25.
                    if (mx < my) my = mx;
                    else mx = my;
                }

                // Sizes must be captured before Scale runs, so that later comparisons see the
                // pre-scale values.
                BuildBaseFonts(container);
                container.Scale(new SizeF(mx, my));
                AdaptFontSize(container, mx, my);
            }

            m_FontSet = null;
        }


        static private void AdaptFontSize(Control container, float mx, float my)
        {

            // A null table means the call did not come through AdaptToScreen, so nothing is
            // changed.
            if (m_FontSet != null)
            {
                Rectangle bounds = container.Bounds;
                Rectangle client = container.ClientRectangle;

                int w = 0;
                int h = 0;
                int diffw = bounds.Width - client.Width;
                int diffh = bounds.Height - client.Height;

                if ((((int)container.Anchor) & (int)AnchorStyles.Right) > 0 ||
                    (((int)container.Anchor) & (int)AnchorStyles.Bottom) > 0 ||
                    container.Dock == DockStyle.Fill) { }
                else
                {
                    bounds.X = (int)(bounds.X * mx);
                    bounds.Y = (int)(bounds.Y * my);
                    w = (int)((bounds.Width - diffw) * mx);
                    h = (int)((bounds.Height - diffh) * my);
                    bounds.Width = w + diffw;
                    bounds.Height = h + diffh;
                }

                Font containerFont = container.Font;

                if (containerFont != null && m_FontSet.ContainsKey(container))
                {
                    // Only a font whose size still equals the recorded one is resized, so one
                    // Scale has not already changed it.
                    if (m_FontSet[container] == containerFont.Size)
                    {
                        double min = (double)Math.Min(mx, my);
                        Font OldFont = new Font(containerFont.Name, containerFont.Size, containerFont.Style);

                        try
                        {
                            // Size is floored, multiplied, floored again: 8.25pt at 1.25 gives
                            // floor(8 × 1.25) = 10pt.
                            container.Font = new Font(containerFont.Name, (float)(Math.Floor(Math.Floor((double)containerFont.Size) * min)), containerFont.Style);
                        }
                        catch
                        {
                            // If building or assigning the new font throws, a copy of the previous
                            // font is put back.
                            container.Font = OldFont;
                        }
                    }

                    // Children are visited only when this control had a font and a recorded entry.
                    foreach (Control c in container.Controls)
                    {
                        AdaptFontSize(c, mx, my);
                    }
                }
            }
        }


        static private void BuildBaseFonts(Control container)
        {
            Font ctrlFont = container.Font;

            if (ctrlFont != null)
            {
                // Add throws if the same control is reached twice.
                m_FontSet.Add(container, ctrlFont.Size);
            }

            foreach (Control control in container.Controls)
            {
                BuildBaseFonts(control);
            }
        }

    }

}
