namespace VALBERIO.CommonApp.Misc.Functional.INI
{
    /// <summary>
    /// Reads and writes one ini file in managed code. Sections and keys match without regard to
    /// case; a write changes only the line of its key and keeps every other line.
    /// </summary>
    internal class IniFileWinApi
    {
        private readonly string IniFile;

        public IniFileWinApi(string iniFile)
        {
            IniFile = iniFile;
        }

        /// <summary>
        /// The key's value, or "" when the file, the section or the key is absent.
        /// </summary>
        public string ReadINI(string section, string key)
        {
            return TryRead(section, key) ?? "";
        }

        /// <summary>
        /// The key's value, or null when the file, the section or the key is absent.
        /// </summary>
        public string TryRead(string section, string key)
        {
            if (!File.Exists(IniFile)) { return null; }
            List<string> lines = File.ReadAllLines(IniFile, App.Encoding).ToList();
            int keyIndex = FindKey(lines, FindSection(lines, section), key);
            return keyIndex < 0 ? null : lines[keyIndex].Substring(lines[keyIndex].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Sets the key, adding the section or the key at the end of its section when missing.
        /// </summary>
        public void Write(string section, string key, string value)
        {
            List<string> lines = File.Exists(IniFile) ? File.ReadAllLines(IniFile, App.Encoding).ToList() : new();
            int sectionIndex = FindSection(lines, section);
            if (sectionIndex < 0)
            {
                lines.Add($"[{section}]");
                lines.Add($"{key}={value}");
            }
            else
            {
                int keyIndex = FindKey(lines, sectionIndex, key);
                if (keyIndex >= 0)
                {
                    lines[keyIndex] = $"{key}={value}";
                }
                else
                {
                    // After the section's last line that is not blank.
                    int insertIndex = SectionEnd(lines, sectionIndex);
                    while (insertIndex > sectionIndex + 1 && lines[insertIndex - 1].Trim().Length == 0) { insertIndex--; }
                    lines.Insert(insertIndex, $"{key}={value}");
                }
            }
            File.WriteAllLines(IniFile, lines, App.Encoding);
        }

        private static int FindSection(List<string> lines, string section)
        {
            return lines.FindIndex(line => string.Equals(line.Trim(), $"[{section}]", StringComparison.OrdinalIgnoreCase));
        }

        private static int SectionEnd(List<string> lines, int sectionIndex)
        {
            int nextSection = lines.FindIndex(sectionIndex + 1, line => line.Trim().StartsWith("["));
            return nextSection < 0 ? lines.Count : nextSection;
        }

        private static int FindKey(List<string> lines, int sectionIndex, string key)
        {
            if (sectionIndex < 0) { return -1; }
            for (int i = sectionIndex + 1; i < SectionEnd(lines, sectionIndex); i++)
            {
                int equals = lines[i].IndexOf('=');
                if (equals > 0 && string.Equals(lines[i].Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase)) { return i; }
            }
            return -1;
        }
    }
}
