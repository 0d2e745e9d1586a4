using System;

namespace Vellalor.digiTICKET.Controls
{
    /// <summary>
    /// Whether a ThreadSafeControlPropertyAccessor reads, writes or both.
    /// </summary>
    [Flags]
    public enum PropertyAccess
    {
        None = 0,
        Read = 0x1,
        Write = 0x2,
        ReadWrite = Read | Write
    }
}
