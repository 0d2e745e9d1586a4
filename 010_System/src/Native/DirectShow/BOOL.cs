using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace System.Native.DirectShow
{
    [ComVisible(false)]
    public sealed class BOOL : IComparable, ICloneable, IEquatable<BOOL>
    {
        private readonly bool _MResult;
        public BOOL()
        {
        }
        public BOOL(int value)
        {
            this._MResult = value == 0 ? false : true;
        }
        public BOOL(bool value)
        {
            this._MResult = value;
        }
        public BOOL(BOOL value) :
            this(value._MResult)
        {
        }

        public object Clone()
        {
            return new BOOL(this._MResult);
        }
        public int CompareTo(object obj)
        {
            BOOL other = obj as BOOL;
            if (other != (BOOL)null)
                return _MResult.CompareTo(other._MResult);
            else
                return _MResult.CompareTo(obj);
        }
        public bool Equals(BOOL other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return _MResult == other._MResult;
        }
        public void Assert()
        {
            Assert(this._MResult);
        }
        private static void Assert(object obj)
        {
#if DEBUG
            BOOL _bool = obj as BOOL;
            if (_bool != (BOOL)null)
            {
                Debug.Assert(_bool);
            }

            HRESULT hr = obj as HRESULT;
            if (hr != (HRESULT)null)
            {
                Debug.Assert(hr.Succeeded);
            }
            else if (obj is bool)
            {
                Debug.Assert((bool)obj);
            }
            else
            {
                Debug.Assert(obj != null);
            }

#endif
        }

        public override bool Equals(object obj)
        {
            BOOL other = obj as BOOL;
            if (other != (BOOL)null)
                return _MResult.Equals(other._MResult);
            else
                return _MResult.Equals(obj);
        }
        public override int GetHashCode()
        {
            return this._MResult.GetHashCode();
        }
        public override string ToString()
        {
            return this._MResult.ToString();
        }

        public static bool operator ==(BOOL src, BOOL dest)
        {
            if (ReferenceEquals(src, dest))
            {
                return true;
            }
            return ReferenceEquals(src, null) ? dest.Equals(null) : src.Equals(dest);
        }
        public static bool operator ==(BOOL src, HRESULT dest)
        {
            return src == (BOOL)dest;
        }
        public static explicit operator BOOL(HRESULT hr)
        {
            return (object)hr == null ? (BOOL)0 : new BOOL(hr == HRESULT.S_OK);
        }
        public static explicit operator BOOL(int value)
        {
            return new BOOL(value == 0 ? false : true);
        }
        public static explicit operator BOOL(bool _bool)
        {
            return new BOOL(_bool);
        }
        public static implicit operator bool(BOOL _bool)
        {
            return (_bool == null) ? false : _bool._MResult;
        }
        public static implicit operator int(BOOL _bool)
        {
            return (_bool == null) ? 0 : (_bool._MResult ? 1 : 0);
        }
        public static implicit operator HRESULT(BOOL _bool)
        {
            return (_bool == null) ? HRESULT.S_FALSE : (_bool._MResult ? HRESULT.S_OK : HRESULT.S_FALSE);
        }

        public static bool operator !=(BOOL src, BOOL dest)
        {
            return !(src == dest);
        }
        public static bool operator !=(BOOL src, HRESULT dest)
        {
            return !(src == dest);
        }
    }
}
