/*
 * Reads and writes settings in the executable's appSettings config. GetSettingString decrypts
 * every value with DesUtil and a fixed key, except DifferentMarket and Different, which it returns
 * as stored. UpdateSettingString encrypts whatever it writes, saves the file and refreshes the
 * cached section so the next read sees the new value.
 */
using System;
using System.Configuration;

namespace daltelor.Utils
{
    class UserInfo
    {
        /// <summary>
        /// Setting key names for use with these methods.
        /// </summary>
        public const string userid = "userid";
        public const string vipstatus = "vipstatus";
        public const string vipendtime = "vipendtime";
        public const string userName = "userName";

        public static string GetSettingString(string settingName)
        {
            try
            {
                string value = ConfigurationManager.AppSettings[settingName];
                // A missing or empty value returns "" without trying to decrypt it.
                if (null == value || "" == value)
                {
                    return "";
                }

                if (settingName.Equals("DifferentMarket") || settingName.Equals("Different"))
                {
                    return value;
                }
                String decryptStr= DesUtil.Decrypt(value, "YOUR_KEY");
                return decryptStr;
            }
            catch (Exception)
            {
                // A failed read or decryption returns null rather than "", so callers can see two
                // different empty results.
                return null;
            }
        }

        public static void UpdateSettingString(string settingName, string valueName)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Removing the key first matters because Add on an existing key appends a second value
            // instead of replacing it.
            if (ConfigurationManager.AppSettings[settingName] != null)
            {
                config.AppSettings.Settings.Remove(settingName);
            }
            string encryptStr = DesUtil.Encrypt(valueName,"YOUR_KEY");
            config.AppSettings.Settings.Add(settingName, encryptStr);
            config.Save(ConfigurationSaveMode.Modified);
            // Without this refresh, ConfigurationManager.AppSettings would keep serving the cached
            // values.
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
