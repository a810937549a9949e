/*
 * Reads and writes settings in an XmlCfgFile, with every key prefixed by "/Profile/". The
 * constructor fills the static fields used by all the static members, so it must run before Load
 * or Store. Each Store writes the file at once.
 */
namespace Torvomex.Library
{
    public class Profile
    {
        private const string CFG_GROUP = "/Profile/";
        private static string m_FullConfigFile;
        private static XmlCfgFile PCFG;

        // Constructor
        public Profile(string FileSpec)
        {
            // Fields are static, so creating another Profile redirects every later call to the
            // newest file.
            m_FullConfigFile = FileSpec;
            PCFG = new XmlCfgFile(m_FullConfigFile);
        }

        public static string Filename
        {
            get 
            { 
                return m_FullConfigFile;                
            }
        }

        public static T Load<T>(string Id, T Default)
        {
            return PCFG.GetValue(CFG_GROUP + Id, Default);
        }

        public static void Store<T>(string Id, T Value)
        {
            // Non-string values are stored as their ToString() text.
            PCFG.SetValue(CFG_GROUP + Id, Value.ToString());
            PCFG.Commit();
        }

        public static void Store(string Id, string Value)
        {
            PCFG.SetValue(CFG_GROUP + Id, Value);
            PCFG.Commit();
        }
    }
}
