namespace Win32
{
    /// <summary>
    /// Flags for PurgeComm on a communications handle.
    /// </summary>
    public static class COM
    {
        public const uint PURGE_TXABORT = 0x0001;
        public const uint PURGE_RXABORT = 0x0002;
        public const uint PURGE_TXCLEAR = 0x0004;
        public const uint PURGE_RXCLEAR = 0x0008;
    }
}
