/*
 * Extracts an archive with SharpCompress while a polling window reads its public Event fields.
 * Extract resets those fields, updates the label and percent after each file entry, and sets the
 * exit code and turns progress off when it ends.
 */
using SharpCompress.Archives;
using SharpCompress.Common;
using SharpCompress.Readers;

namespace VALBERIO.CommonApp.Archiver
{
    /// <summary>
    /// Extracts one archive (7z, zip...) on the calling thread and reports its progress through the
    /// Event fields, which ProgressWindow polls.
    /// </summary>
    public class Archiver
    {
        /// <summary>
        /// Set to stop before the next entry.
        /// </summary>
        public bool EventBreak;
        /// <summary>
        /// 0 done, -1 cancelled, 1 failed.
        /// </summary>
        public int EventExitCode;
        public bool EventprogressEnabled;
        public int EventprogressValue;
        public string EventprogressLabelText = "";
        public string EventErrorMessage = "";

        public void Extract(string archiveFile, string destinationDir)
        {
            EventExitCode = 0;
            EventprogressValue = 0;
            EventprogressEnabled = true;
            try
            {
                using IArchive archive = ArchiveFactory.Open(archiveFile);
                Directory.CreateDirectory(destinationDir);
                // Directory entries carry no data and are skipped, so only file sizes make up the
                // total that the percent is measured against.
                long totalSize = archive.Entries.Where(entry => !entry.IsDirectory).Sum(entry => entry.Size);
                long doneSize = 0;
                using IReader reader = archive.ExtractAllEntries();
                // The flag is read before each entry, so a cancel lets the current file finish.
                // Extract never clears the flag, so one left set stops a reused instance at once
                // with code -1.
                while (!EventBreak && reader.MoveToNextEntry())
                {
                    if (reader.Entry.IsDirectory) { continue; }
                    EventprogressLabelText = reader.Entry.Key;
                    reader.WriteEntryToDirectory(destinationDir, new ExtractionOptions { ExtractFullPath = true, Overwrite = true });
                    doneSize += reader.Entry.Size;
                    // Integer percent of bytes written: with files of 100 and 200 bytes it goes to
                    // 33, then 100. An archive holding only empty files shows 100.
                    EventprogressValue = totalSize == 0 ? 100 : (int)(doneSize * 100 / totalSize);
                }
                if (EventBreak) { EventExitCode = -1; }
            }
            catch (Exception ex)
            {
                EventErrorMessage = ex.Message;
                EventExitCode = 1;
            }
            finally
            {
                EventprogressEnabled = false;
            }
        }
    }
}
