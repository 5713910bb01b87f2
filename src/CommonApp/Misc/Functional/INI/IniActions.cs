/*
 * Wraps IniFileWinApi so callers get a bool and a message: a missing file or key reads as false,
 * and any exception from a write is caught into error.
 */
namespace VALBERIO.CommonApp.Misc.Functional.INI
{
    /// <summary>
    /// Ini reads and writes that report a failure as false with a message instead of throwing.
    /// </summary>
    internal static class IniActions
    {
        public static bool IniGetValue(string section, string key, string file, out string value, out string error)
        {
            value = "";
            error = "";
            if (!File.Exists(file))
            {
                error = "The file " + file + " was not found.";
                return false;
            }
            value = new IniFileWinApi(file).TryRead(section, key);
            // Null from TryRead means the key is absent; a present key with nothing after "="
            // gives "" and true.
            if (value == null)
            {
                value = "";
                error = $"The key {key} of the section [{section}] was not found in the file {file}.";
                return false;
            }
            return true;
        }

        public static bool IniSetValue(string section, string key, string value, string file, out string error)
        {
            error = "";
            try
            {
                // A missing file or section is created by the write rather than reported.
                new IniFileWinApi(file).Write(section, key, value);
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }
    }
}
