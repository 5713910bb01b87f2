using System.Security.Cryptography;

namespace VALBERIO.CommonApp.Misc.Functional
{
    /// <summary>
    /// Tells whether every file of a template folder stands in the game folder at the same
    /// relative path; a missing or empty template never matches.
    /// </summary>
    internal static class FilesComparer
    {
        public static bool CompareFilesNameSize(string templateDir, string gameDir)
        {
            return Compare(templateDir, gameDir, (templateFile, gameFile) => new FileInfo(templateFile).Length == new FileInfo(gameFile).Length);
        }

        public static bool CompareFilesSHA1(string templateDir, string gameDir)
        {
            return Compare(templateDir, gameDir, (templateFile, gameFile) => Sha1(templateFile).SequenceEqual(Sha1(gameFile)));
        }

        /// <summary>
        /// The folder's files, with their paths relative to it; none for a missing folder.
        /// </summary>
        public static string[] RelativeFiles(string directory)
        {
            if (!Directory.Exists(directory)) { return new string[0]; }
            return Directory.GetFiles(directory, "*", SearchOption.AllDirectories)
                .Select(file => file.Substring(directory.Length).TrimStart('\\', '/')).ToArray();
        }

        private static bool Compare(string templateDir, string gameDir, Func<string, string, bool> sameFile)
        {
            string[] relativeFiles = RelativeFiles(templateDir);
            return relativeFiles.Length > 0 && relativeFiles.All(relativeFile =>
            {
                string gameFile = Path.Combine(gameDir, relativeFile);
                return File.Exists(gameFile) && sameFile(Path.Combine(templateDir, relativeFile), gameFile);
            });
        }

        private static byte[] Sha1(string file)
        {
            using SHA1 sha1 = SHA1.Create();
            using FileStream stream = File.OpenRead(file);
            return sha1.ComputeHash(stream);
        }
    }
}
