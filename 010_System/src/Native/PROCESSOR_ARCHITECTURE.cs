/*
 * Processor architecture codes stored as 16-bit values; UNKNOWN uses 65535, the ushort maximum.
 */
namespace System.Native {
  public enum PROCESSOR_ARCHITECTURE : ushort {
    INTEL = 0, 
    MIPS = 1, 
    ALPHA = 2, 
    PPC = 3, 
    SHX = 4, 
    ARM = 5, 
    IA64 = 6, 
    ALPHA64 = 7, 
    MSIL = 8, 
    AMD64 = 9, 
    IA32_ON_WIN64 = 10, 
    NEUTRAL = 11, 
    UNKNOWN = 65535
  }
}
