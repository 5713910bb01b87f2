/*
 * Holds one shared UTF-8 encoding that writes no byte order mark.
 */
using System.Text;

namespace VALBERIO
{
    internal class App
    {
        public App()
        {
        }

        public static Encoding Encoding = new UTF8Encoding(false);
    }
}
