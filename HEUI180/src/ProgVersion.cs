using System.Reflection;

namespace HEUI180
{
    /// <summary>
    /// The program's version, as shown in the header: software part number and assembly version.
    /// </summary>
    public class ProgVersion
    {
        private string m_Version;

        public ProgVersion()
        {
            m_Version = typeof(ProgVersion).Assembly.GetName().Version.ToString(3);
        }

        public override string ToString()
        {
            return ProgEnviron.SoftwarePartNumber + " V" + m_Version;
        }
    }
}
