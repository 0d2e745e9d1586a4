/*
 * FOURCC holds one immutable four-byte code in a single uint, and every constructor packs its
 * bytes with BitConverter in the host's byte order. On a little-endian host the first character or
 * byte therefore becomes the low byte of the value. Equality, hashing and ordering all use that
 * uint. The conversion operators turn it back into an int, uint, byte[], char[], string or Guid.
 * The string conversion keeps the host byte order, while the byte[] and char[] conversions reverse
 * it.
 */
using System;
using System.Text;
using System.Runtime;
using System.Runtime.InteropServices;

namespace System.Native
{
  /// <summary>
  /// A MultiVersion.CONST::FOURCC represents a four-byte signature, for example \"&lt;RIFF&gt;\". Instances of this class are immutable.
  /// </summary>
  [ComVisible(false)]
  public sealed class FOURCC : IComparable, ICloneable, IEquatable<FOURCC>
  {
    /// <summary>
    /// These are the fixed last eight bytes of every Guid made by the Guid conversion. With M_US_B
    /// and M_US_C, they mean only the first 32-bit field of that Guid varies.
    /// </summary>
    private static readonly byte[] _MAbtD = new byte[] { 0x80, 0x00, 0x00, 0xaa, 0x00, 0x38, 0x9b, 0x71 };

    private const ushort M_US_B = 0;
    private const ushort M_US_C = 16;

    private readonly uint _MUIFourcc;

    public FOURCC(int value)
    {
      _MUIFourcc = (uint)value;
    }

    public FOURCC(uint value)
    {
      _MUIFourcc = value;
    }

    public FOURCC(Guid guid)
    {
      // Only the first four bytes of ToByteArray are kept, which are the Guid's first 32-bit
      // field; the rest of the Guid is dropped.
      byte[] bytes = guid.ToByteArray();

      byte[] value = new byte[] { bytes[0], bytes[1], bytes[2], bytes[3] };
      
      _MUIFourcc = BitConverter.ToUInt32(value, 0);
    }

    public FOURCC(string value)
    {
      byte[] bytes = new byte[4];

      // Characters past the fourth are ignored and shorter input is zero-padded; each char is cut
      // to its low byte. For example, "ab" gives the bytes 61 62 00 00, which is 0x00006261 on a
      // little-endian host. The explicit string operator maps null to zero before it would reach
      // value.Length here.
      for (int i = 0; i < bytes.Length; i++)
      {
        if (i < value.Length)
        {
          bytes[i] = (byte)value[i];
        }
        else
        {
          bytes[i] = 0;
        }
      }

      _MUIFourcc = BitConverter.ToUInt32(bytes, 0);
    }

    public FOURCC(byte[] value)
    {
      byte[] bytes = new byte[4];

      for (int i = 0; i < bytes.Length; i++)
      {
        if ( i < value.Length)
        {
          bytes[i] = value[i];
        }
        else
        {
          bytes[i] = 0;
        }
      }

      _MUIFourcc = BitConverter.ToUInt32(bytes, 0);
    }

    public FOURCC(char[] value)
    {
      byte[] bytes = new byte[4];

      for (int i = 0; i < bytes.Length; i++)
      {
        if ( i < value.Length)
        {
          bytes[i] = (byte)value[i];
        }
        else
        {
          bytes[i] = 0;
        }
      }

      _MUIFourcc = BitConverter.ToUInt32(bytes, 0);
    }

    public FOURCC(char a1, char a2, char a3, char a4)
    {
      byte[] bytes = new byte[] { (byte)a1, (byte)a2, (byte)a3, (byte)a4 };
      _MUIFourcc = BitConverter.ToUInt32(bytes, 0);
    }

    public FOURCC(byte a1, byte a2, byte a3, byte a4)
    {
      byte[] value = new byte[] { a1, a2, a3, a4 };
      _MUIFourcc = BitConverter.ToUInt32(value, 0);
    }

    // the ICloneable interface
    public object Clone()
    {
      return new FOURCC(_MUIFourcc);
    }

    // the IComparable interface
    public int CompareTo(object obj)
    {
      FOURCC that = obj as FOURCC;

      // For an object that is not a FOURCC, this falls through to uint.CompareTo(object), which
      // returns 1 for null and throws ArgumentException for any type that is not uint.
      return (that != null) ? _MUIFourcc.CompareTo(that._MUIFourcc) : _MUIFourcc.CompareTo(obj);
    }

    // the IEquatable interface
    public bool Equals(FOURCC other)
    {
      if (ReferenceEquals(null, other)) return false;

      if (ReferenceEquals(this, other)) return true;

      return _MUIFourcc == other._MUIFourcc;
    }

    // the Object class
    public override bool Equals(object obj)
    {
      FOURCC that = obj as FOURCC;

      // For an object that is not a FOURCC, uint.Equals(object) is used, so a boxed uint with the
      // same value compares equal.
      return (that != null) ? _MUIFourcc.Equals(that._MUIFourcc) : _MUIFourcc.Equals(obj);
    }

    // the Object class
    public override int GetHashCode()
    {
      return (int)_MUIFourcc;
    }

    public override string ToString()
    {
      byte[] bytes = BitConverter.GetBytes(_MUIFourcc);

      StringBuilder strMoverviewBlob = new StringBuilder();

      // The readable " ( ... )" part is kept only when all four bytes fall in 0x1f..0x80.
      // Otherwise Length = 0 clears it, including the " ( " prefix.
      strMoverviewBlob.Append(" ( ");

      foreach (byte b in bytes)
      if (b > 0x1e && b <= 0x80)
        strMoverviewBlob.Append((char)b);
      else
      {
        strMoverviewBlob.Length = 0;
        break;
      }

      if (strMoverviewBlob.Length > 0)
        strMoverviewBlob.Append(" )");

      // "x4" pads to at least four lowercase hex digits. For example, the value 0x10 has the byte
      // 0x10 outside the range, so the result is just "0010".
      return _MUIFourcc.ToString("x4") + strMoverviewBlob;
    }

    // ==
    public static bool operator ==(FOURCC x, FOURCC y)
    {
      // A null left side is equal only to a null right side; otherwise Equals handles a null right
      // side by returning false.
      return ! ReferenceEquals(x, null) ? x.Equals(y) : ReferenceEquals(y, null);
    }

    public static explicit operator FOURCC(int value)
    {
      return new FOURCC(value);
    }

    public static explicit operator FOURCC(uint value)
    {
      return new FOURCC(value);
    }

    public static explicit operator FOURCC(Guid value)
    {
      return new FOURCC(value);
    }

    public static explicit operator FOURCC(string value)
    {
      if (value == null)
        return new FOURCC(0); 
      return new FOURCC(value);
    }

    public static explicit operator FOURCC(Array value)
    {
      byte[] bytes;

      if (value == null)
        return new FOURCC(0); 

      bytes = new byte[4];

      for (int i = 0; i < bytes.Length; i++)
      {
        if (i < value.Length)
        {
          // Convert.ToByte throws OverflowException for any element outside 0..255, and missing
          // elements become zero.
          bytes[i] = Convert.ToByte(value.GetValue(i));
        }
        else
        {
          bytes[i] = 0;
        }
      }

      return new FOURCC(bytes); 
    }

    // implicit
    public static implicit operator int(FOURCC fcc)
    {
      // A null code converts to 0, the same value the null string and null Array operators
      // produce.
      if (ReferenceEquals(fcc, null))
      {
        return 0;
      }

      return (int)fcc._MUIFourcc;
    }

    public static implicit operator uint(FOURCC fcc)
    {
      return ReferenceEquals(fcc, null) ? 0 : fcc._MUIFourcc;
    }

    public static implicit operator byte[](FOURCC fcc)
    {
      if (ReferenceEquals(fcc, null))
        return null;

      byte[] bytes = BitConverter.GetBytes(fcc._MUIFourcc);

      byte[] returnValue = new byte[bytes.Length];

      for (int i = 0; i < bytes.Length; i++)
      {
        // Writing to index 3 - i reverses the host byte order, so on a little-endian host the most
        // significant byte comes first.
        returnValue[3 - i] = bytes[i];
      }

      return returnValue;
    }

    public static implicit operator char[](FOURCC fcc)
    {
      if (ReferenceEquals(fcc, null))
        return null; 

      byte[] bytes = BitConverter.GetBytes(fcc._MUIFourcc);

      char[] returnValue = new char[bytes.Length];

      for (int i = 0; i < bytes.Length; i++)
      {
        returnValue[3 - i] = (char)bytes[i];
      }

      return returnValue;
    }

    public static implicit operator string(FOURCC fcc)
    {
      if (ReferenceEquals(fcc, null))
        return String.Empty; 

      byte[] bytes = BitConverter.GetBytes(fcc._MUIFourcc);

      char[] returnValue = new char[bytes.Length];

      // Unlike the char[] conversion, the order is not reversed here, and zero bytes become '\0'
      // characters in the string.
      for (int i = 0; i < bytes.Length; i++)
      {
        returnValue[i] = (char)bytes[i];
      }

      return new string(returnValue);
    }

    public static implicit operator Guid(FOURCC fcc)
    {
      // Only the first field comes from the code; a null FOURCC gives Guid.Empty.
      return ! ReferenceEquals(fcc, null) ? new Guid(fcc._MUIFourcc, M_US_B, M_US_C, _MAbtD[0], _MAbtD[1], _MAbtD[2], _MAbtD[3], _MAbtD[4], _MAbtD[5], _MAbtD[6], _MAbtD[7]) : Guid.Empty;
    }

    // !=

    public static bool operator !=(FOURCC src, FOURCC dest)
    {
      return ! (src == dest);
    }
  }
}
