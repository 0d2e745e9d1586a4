/*
 * Builds a native socket address for a Bluetooth device. SOCKET_ADDRESS allocates unmanaged
 * memory, copies a 40-byte SOCKADDR into it and records its size, and Dispose frees that memory.
 * SOCKADDR keeps everything in one byte buffer, with the address family at offset 0, a port at
 * offset 2 and the BT_ADDR as a 64-bit value at offset 8. Each field is written in host byte order
 * through BitConverter.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Runtime.InteropServices;
namespace System.Native
{
  [StructLayout(LayoutKind.Sequential)]
  struct SOCKET_ADDRESS : IDisposable
  {
    nint SockAddrPtr;
    public int SockAddrLength;

    public SOCKADDR SockAddr
    {
      get
      {
        return MarshalIntPtr.ToStruct<SOCKADDR>(SockAddrPtr);
      }
    }
    public SOCKET_ADDRESS(AddressFamily family, ref BT_ADDR address)
    {
      SockAddrPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SOCKADDR)));
      Marshal.StructureToPtr(new SOCKADDR(family, ref address), SockAddrPtr, true);
      SockAddrLength = Marshal.SizeOf(typeof(SOCKADDR));
    }
    #region IDisposable Members

    public void Dispose()
    {
      if (SockAddrPtr != IntPtr.Zero)
        Marshal.FreeHGlobal(SockAddrPtr);
    }

    #endregion
  }
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  struct SOCKADDR
  {
    const int SOCKADDR_SIZE = 40;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = SOCKADDR_SIZE)]
    byte[] _Data;
    public SOCKADDR(AddressFamily family, ref BT_ADDR address)
    {
      // The buffer must exist before the property setters below write into it.
      _Data = new byte[SOCKADDR_SIZE];
      AddressFamily = family;
      Address = address;
    }
    public AddressFamily AddressFamily
    {
      get { return (AddressFamily)BitConverter.ToInt16(_Data, 0); }
      set
      {
        var src = BitConverter.GetBytes((Int16)value);
        Buffer.BlockCopy(src, 0, _Data, 0, src.Length);
      }
    }
    public UInt16 Port
    {
      get { return BitConverter.ToUInt16(_Data, 2); }
      set
      {
        var bytes = BitConverter.GetBytes(value);
        Buffer.BlockCopy(bytes, 0, _Data, 2, bytes.Length);
      }
    }
    public BT_ADDR Address
    {
      get { return new BT_ADDR(BitConverter.ToInt64(_Data, 8)); }
      set
      {
        var bytes = BitConverter.GetBytes(value.ToInt64());
        Buffer.BlockCopy(bytes, 0, _Data, 8, bytes.Length);
      }
    }
  }
}
