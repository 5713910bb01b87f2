namespace VALBERIO.Tests
{
    internal static class ChecksumService
    {
        public const int Port = 18765;
    }
}
