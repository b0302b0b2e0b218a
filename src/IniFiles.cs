using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace EPDViewerLib
{
    public class IniFiles
    {
        #region Methods
        /// <summary>
        /// Write the Ini file
        /// </summary>
        /// <param name="section">section to change</param>
        /// <param name="key">configuration item to modify</param>
        /// <param name="value">new value of configuration item</param>
        public static void WriteValue(string section, string key, string value)
        {
            WritePrivateProfileString(section, key, value, path);
        }

        /// <summary>
        /// Resolved once against the current directory at first use, so changing the working
        /// directory later does not move the file.
        /// </summary>
        private static string path = Environment.CurrentDirectory + "\\EpdConfig.ini";

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key,
      string val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key,
      string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Read configuration value
        /// </summary>
        /// <param name="section">The configuration section where it is located</param>
        /// <param name="key">The configuration item to query</param>
        /// <returns>Configuration item values, if not found is the default</returns>
        public static string ReadValue(string section, string key, string def)
        {
            // Values longer than the 255-character buffer come back cut short.
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(section, key, def, temp, 255, path);
            return temp.ToString();
        }

        public static int ReadIntValue(string section, string key, int def)
        {
            // The default goes in as text so a missing key parses back to def; unparsable text
            // also gives def.
            var value = ReadValue(section, key, def.ToString());
            int retVal;
            if (int.TryParse(value, out retVal))
            {
                return retVal;
            }
            return def;
        }

        public static double ReadDoubleValue(string section, string key, double def)
        {
            // Parsing uses the current culture, so the decimal separator in the file must match
            // it.
            var value = ReadValue(section, key, def.ToString());
            double retVal;
            if (double.TryParse(value, out retVal))
            {
                return retVal;
            }
            return def;
        }

        public static void InitMulti(Dictionary<int, string> dict, string name)
        {
            // Reads keys "0" through "9" of the section; empty or missing entries leave the
            // dictionary unchanged for that index.
            for (int i = 0; i < 10; i++)
            {
                string item = ReadValue(name, string.Format("{0}", i), string.Empty);
                if (!string.IsNullOrEmpty(item))
                    dict[i] = item;
            }
        }
        #endregion
    }
}
