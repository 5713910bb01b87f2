using Microsoft.Win32;

namespace VALBERIO.CommonApp.Misc.Functional
{
    internal static class RegistryActions
    {
        /// <summary>
        /// Reads a value from the LocalMachine or CurrentUser hive; null when the key or the value
        /// is absent.
        /// </summary>
        public static string GetInReg(string key, string valueName, string hive)
        {
            RegistryKey root = hive == "CurrentUser" ? Registry.CurrentUser : Registry.LocalMachine;
            using RegistryKey subKey = root.OpenSubKey(key);
            return subKey?.GetValue(valueName)?.ToString();
        }
    }
}
