namespace System.Threading
{
  // Per-thread lock count record; records are chained through next.
    internal class ReaderWriterCount
    {
        /// <summary>
        /// Fields are public and unguarded; the lock code that uses them owns their consistency.
        /// </summary>
        public long lockID;
        public int readercount;
        public int writercount;
        public int upgradecount;
        public ReaderWriterCount next;
    }
}
