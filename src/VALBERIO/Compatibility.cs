using System.Security.Cryptography;

namespace VALBERIO
{
    /// <summary>
    /// The start-up call of newer WinForms templates, written out for net48.
    /// </summary>
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }

    /// <summary>
    /// net48's StringSplitOptions has no TrimEntries; this one, found first inside VALBERIO, carries
    /// it for the Split extensions below.
    /// </summary>
    [Flags]
    internal enum StringSplitOptions
    {
        None = 0,
        RemoveEmptyEntries = 1,
        TrimEntries = 2,
    }

    /// <summary>
    /// The .NET 5+ overloads that the code calls and net48 lacks.
    /// </summary>
    internal static class Compatibility
    {
        public static string[] Split(this string text, string separator, StringSplitOptions options = StringSplitOptions.None)
        {
            IEnumerable<string> parts = text.Split(new[] { separator }, System.StringSplitOptions.None);
            if (options.HasFlag(StringSplitOptions.TrimEntries)) { parts = parts.Select(part => part.Trim()); }
            if (options.HasFlag(StringSplitOptions.RemoveEmptyEntries)) { parts = parts.Where(part => part.Length > 0); }
            return parts.ToArray();
        }

        public static string[] Split(this string text, char separator, StringSplitOptions options) => text.Split(separator.ToString(), options);

        public static async Task<byte[]> ComputeHashAsync(this HashAlgorithm hashAlgorithm, Stream stream, CancellationToken cancellationToken = default)
        {
            byte[] buffer = new byte[81920];
            int read;
            while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false)) > 0)
            {
                hashAlgorithm.TransformBlock(buffer, 0, read, null, 0);
            }
            hashAlgorithm.TransformFinalBlock(buffer, 0, 0);
            return hashAlgorithm.Hash;
        }

        public static async Task<string> ReadAsStringAsync(this HttpContent content, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            string text = await content.ReadAsStringAsync().ConfigureAwait(false);
            cancellationToken.ThrowIfCancellationRequested();
            return text;
        }
    }
}
