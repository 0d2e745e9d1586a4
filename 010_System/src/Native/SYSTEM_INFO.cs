/*
 * A sequential layout of system facts: architecture, page size, address range, processor mask and
 * count, processor type, allocation granularity, level and revision.
 */
namespace System.Native {
  using Runtime.InteropServices;
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential)]
  public struct SYSTEM_INFO {
    public PROCESSOR_ARCHITECTURE ProcessorArchitecture;
    /// <summary>
    /// This private 16-bit field follows the ushort architecture, so PageSize starts after two
    /// 16-bit fields.
    /// </summary>
    ushort Reserved;
    public int PageSize;
    public IntPtr MinimumApplicationAddress;
    public IntPtr MaximumApplicationAddress;
    public UIntPtr ActiveProcessorMask;
    public int NumberOfProcessors;
    public PROCESSOR ProcessorType;
    public int AllocationGranularity;
    public short ProcessorLevel;
    public short ProcessorRevision;
  }
}
