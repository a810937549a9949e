/*
 * Reads and writes single named values under one fixed key path below a given registry hive. Each
 * call opens the key, uses it and closes it again, so no handle is held between calls. Reads fall
 * back to the caller's default when the key path does not exist, and writes create the path first
 * if it is missing.
 */
using System;
using Microsoft.Win32;

namespace Torvomex.Library
{
    /// <summary>
    ///   Access for any registry storage data
    /// </summary>
    public class RegistryData
    {
        private RegistryKey m_Hive;
        private string m_Path;

        /// <summary>
        /// Both arguments are kept as given; nothing is opened until a value is read or written.
        /// </summary>
        public RegistryData(RegistryKey hive, string path)
        {
            m_Hive = hive;
            m_Path = path;
        }

        public int GetValue(string item, int defaultValue)
        {
            int retval = defaultValue;
            // OpenSubKey returns null when the path is absent, so the default is returned
            // unchanged.
            RegistryKey rk = this.m_Hive.OpenSubKey(this.m_Path);
            if (rk != null)
            {
                // The unboxing cast throws if the stored value has another kind, for example a
                // QWord read through this int overload.
                retval = (int)rk.GetValue(item, defaultValue);
                rk.Close();
            }
            return retval;
        }

        public long GetValue(string item, long defaultValue)
        {
            long retval = defaultValue;
            RegistryKey rk = this.m_Hive.OpenSubKey(this.m_Path);
            if (rk != null)
            {
                retval = (long)rk.GetValue(item, defaultValue);
                rk.Close();
            }
            return retval;
        }

        public string GetValue(string item, string defaultValue)
        {
            string retval = defaultValue;
            RegistryKey rk = this.m_Hive.OpenSubKey(this.m_Path);
            if (rk != null)
            {
                retval = (string)rk.GetValue(item, defaultValue);
                rk.Close();
            }
            return retval;
        }

        public void SetValue(string item, int value)
        {
            // CreateSubKey opens the key writable and creates any missing keys along the path.
            RegistryKey rk = this.m_Hive.CreateSubKey(this.m_Path);
            if (rk != null)
            {
                // Stored as DWord so it unboxes back to int in the matching GetValue overload.
                rk.SetValue(item, value, RegistryValueKind.DWord);
                rk.Close();
            }
        }

        public void SetValue(string item, long value)
        {
            RegistryKey rk = this.m_Hive.CreateSubKey(this.m_Path);
            if (rk != null)
            {
                rk.SetValue(item, value, RegistryValueKind.QWord);
                rk.Close();
            }
        }

                public void SetValue(string item, string value)
        {
            RegistryKey rk = this.m_Hive.CreateSubKey(this.m_Path);
            if (rk != null)
            {
                rk.SetValue(item, value, RegistryValueKind.String);
                rk.Close();
            }
        }
    }
}
