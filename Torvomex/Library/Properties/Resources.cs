using System.Drawing;

namespace Torvomex.Library.Properties
{
    /// <summary>
    /// The library's images. The logo art is not in the sources: a blank placeholder stands for it.
    /// </summary>
    public static class Resources
    {
        private static Image m_torvomex;

        public static Image torvomex
        {
            get
            {
                if (m_torvomex == null)
                    m_torvomex = new Bitmap(200, 60);
                return m_torvomex;
            }
        }
    }
}
