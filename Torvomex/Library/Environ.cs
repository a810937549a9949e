using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Torvomex.Library
{
    public class Environ
    {
        // Environment details A) where are we Driver directory
        const string cfgext = ".dat";
        /// <summary>
        /// Every setting key is this group prefix followed by the Id, so "ScreenAdapt" is looked up
        /// as "//Environ/ScreenAdapt".
        /// </summary>
        const string CfgGroup = @"//Environ/";
        static string m_progRoot;
        static string m_EnvironName;
        static string m_ConfigPath;
        static bool m_UseParentAsRoot;
        static XmlCfgFile CFG;

        /// <summary>
        /// The settings file must be opened before the config root is worked out; UseParentAsRoot
        /// is forced to false first, so the default root is the start-up folder itself.
        /// </summary>
        static Environ()
        {
            SetupEnviron();
            m_UseParentAsRoot = false;
            SetConfigRoot();
        }

        static void SetupEnviron()
        {
            // need to find what the applications real name must be
            string temp = Assembly.GetEntryAssembly().GetName().Name + cfgext;
            m_progRoot = Application.StartupPath;
            m_EnvironName = Path.Combine(m_progRoot, temp);
            CFG = new XmlCfgFile(m_EnvironName);
        }

        static void SetConfigRoot()
        {
            string temp;
            if(m_UseParentAsRoot)
            {
                // Path.Combine only appends "..", and the DirectoryInfo below collapses it, so
                // "C:\App\Bin" becomes "C:\App".
                temp = Path.Combine(m_progRoot, @"..");
            }
            else
            {
                temp = m_progRoot;
            }
            temp = Load("ConfigRoot", temp);
            DirectoryInfo di = new DirectoryInfo(temp);
            // FullName gives an absolute, normalised path, so ConfigRoot never holds a relative or
            // ".." form.
            m_ConfigPath = di.FullName;
        }

        /// <summary>
        /// If video explorer is interactive must be allowed to change the underlying environ file
        /// </summary>
        /// <param name="environfile">path of environ file to use (assumes its correctly formatted)</param>
        /// <returns>did it work or not</returns>
        public static bool SetAlternate(string environfile)
        {
            // A missing file leaves every setting unchanged and returns false.
            bool retVal = File.Exists(environfile);
            if(retVal)
            {
                // The parent flag is cleared so a later read of UseParentAsRoot matches the root
                // now taken from the new file.
                m_UseParentAsRoot = false; // because in the future its got to useable
                m_EnvironName = environfile;
                CFG = new XmlCfgFile(m_EnvironName);
                // because the file has changed the config path could have changed
                m_ConfigPath = Load("ConfigRoot", m_ConfigPath);
                // this fixes any path problems that may exist
                DirectoryInfo di = new DirectoryInfo(m_ConfigPath);
                m_ConfigPath = di.FullName;
            }
            return retVal;
        }

        /// <summary>
        ///  Filename - the file name in use for this environ
        /// </summary>
        public static string Filename
        {
            get
            {
                return m_EnvironName;
            }
        }

        /// <summary>
        /// Use the driver parent directory as the default Config root
        /// </summary>
        public static bool  UseParentAsRoot
        {
            get
            {
                return m_UseParentAsRoot;
            }
            set
            {
                // Setting this recomputes the root from the current file's ConfigRoot, falling back
                // to the start-up folder.
                m_UseParentAsRoot = value;
                SetConfigRoot();
            }
        }

        /// <summary>
        /// Default value is Driver Parent Directory can be changed if you want "\Public\Torvomex" for example
        /// </summary>
        public static string ConfigRoot
        {
            get 
            {
                return m_ConfigPath;
            }
        }

        /// <summary>
        /// forms being shown should be adjusted to suit screen sizes
        /// </summary>
        public static bool ScreenAdapt
        {
            get
            {
                // Missing entries default to true, so forms adapt unless the file turns it off.
                return Load("ScreenAdapt", true);
            }
        }

        /// <summary>
        /// There is a problem what result is from a file of a certain type.
        /// For example if the files contents were a bool value and you called 
        /// Load&lt;string&gt; what would be returned. The answer is defined by 
        /// the .NET library exactly.
        /// </summary>
        /// <typeparam name="T">String or Int or Bool</typeparam>
        /// <param name="Id">Element</param>
        /// <param name="Default">element's value</param>
        /// <returns>stored value or default value</returns>
        public static T Load<T>(string Id, T Default)
        {
            return CFG.GetValue<T>(CfgGroup + Id, Default);
        }

        /// <summary>
        /// There is a problem what result is stored in a file of a certain type.
        /// For example if the files contents were a bool value and you called 
        /// Store&lt;string> what would be returned. The answer is defined by 
        /// the .NET library exactly. So of course the file contains Value.ToString()
        /// </summary>
        /// <typeparam name="T">String or Int or Bool</typeparam>
        /// <param name="Id">Element</param>
        /// <param name="Value">element's value to be stored</param>
        public static void Store<T>(string Id, T Value)
        {
            // Every store writes the file at once, so each call is a separate save; a null Value
            // throws here before anything is written.
            CFG.SetValue(CfgGroup + Id, Value.ToString());
            CFG.Commit();
        }

        /// <summary>
        /// There is a problem what result is stored in a file of a certain type.
        /// For example if the files contents were a bool value and you called 
        /// Store&lt;string> what would be returned. The answer is defined by 
        /// the .NET library exactly. So of course the file contains Value.ToString()
        /// </summary>
        /// <param name="Id">Element</param>
        /// <param name="Value">element's value to be stored</param>
        public static void Store(string Id, string Value)
        {
            // This overload writes the string as it is, so a null Value is handed to SetValue
            // rather than throwing on ToString.
            CFG.SetValue(CfgGroup + Id, Value);
            CFG.Commit();
        }
    }
}
