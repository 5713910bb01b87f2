/*
 * File and folder helpers for copying, comparing and deleting. Existing read-only files are made
 * writable before they are overwritten or deleted, since File.Copy and File.Delete fail on them.
 */
namespace VALBERIO.CommonApp.Misc.Functional
{
    internal static class FilesActions
    {
        public static bool FilesExists(string[] files)
        {
            // An empty list passes, as All holds on no items.
            return files.All(File.Exists);
        }

        /// <summary>
        /// True when every file exists and all hold the same bytes.
        /// </summary>
        public static bool FilesCompare(string[] files)
        {
            if (!FilesExists(files)) { return false; }
            // Every file is read whole into memory and compared with the first. An empty list or a
            // single file counts as the same.
            byte[][] contents = files.Select(File.ReadAllBytes).ToArray();
            return contents.All(content => content.SequenceEqual(contents[0]));
        }

        public static void FileWriteAllLines(string file, string[] lines)
        {
            File.WriteAllLines(file, lines, App.Encoding);
        }

        /// <summary>
        /// Copies a folder's files over those of the destination; a missing source copies nothing.
        /// </summary>
        public static void DirectoryCopy(string sourceDir, string destinationDir, bool copySubDirs)
        {
            if (!Directory.Exists(sourceDir)) { return; }
            Directory.CreateDirectory(destinationDir);
            foreach (string file in Directory.GetFiles(sourceDir))
            {
                string destinationFile = Path.Combine(destinationDir, Path.GetFileName(file));
                // Read-only is cleared first because File.Copy with overwrite throws on a
                // read-only destination. Files that exist only in the destination are left in
                // place.
                if (File.Exists(destinationFile)) { new FileInfo(destinationFile).IsReadOnly = false; }
                File.Copy(file, destinationFile, true);
            }
            if (!copySubDirs) { return; }
            foreach (string directory in Directory.GetDirectories(sourceDir))
            {
                // Each subfolder is copied into a folder of the same name, recursing to any depth.
                DirectoryCopy(directory, Path.Combine(destinationDir, Path.GetFileName(directory)), true);
            }
        }

        /// <summary>
        /// Deletes from the destination the files that the source holds under the same relative
        /// path.
        /// </summary>
        public static void DeleteSameFiles(string sourceDir, string destinationDir)
        {
            // A source holding Data\a.esp deletes destinationDir\Data\a.esp. Folders are kept, and
            // a missing source deletes nothing.
            foreach (string relativeFile in FilesComparer.RelativeFiles(sourceDir))
            {
                FilesDelete(Path.Combine(destinationDir, relativeFile));
            }
        }

        /// <summary>
        /// Returns false with the exception message in status instead of throwing; status is empty
        /// on success.
        /// </summary>
        public static bool CreateDirectory(string path, out string status)
        {
            try
            {
                Directory.CreateDirectory(path);
                status = "";
                return true;
            }
            catch (Exception ex)
            {
                status = ex.Message;
                return false;
            }
        }

        public static bool MoveDirectory(string sourceDir, string destinationDir, out string status)
        {
            try
            {
                Directory.Move(sourceDir, destinationDir);
                status = "";
                return true;
            }
            catch (Exception ex)
            {
                status = ex.Message;
                return false;
            }
        }

        public static void FilesDelete(string file)
        {
            if (!File.Exists(file)) { return; }
            new FileInfo(file).IsReadOnly = false;
            File.Delete(file);
        }
    }
}
