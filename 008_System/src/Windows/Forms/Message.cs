using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System;

namespace System.Windows.Forms
{
    /// <summary>
    ///     Represents a Window message.
    /// </summary>
    ///
    public struct Message
    {
        private IntPtr hWnd;
        private int msg;
        private IntPtr wparam;
        private IntPtr lparam;
        private IntPtr result;
        public IntPtr HWnd
        {
            get { return hWnd; }
            set { hWnd = value; }
        }

        public int Msg
        {
            get { return msg; }
            set { msg = value; }
        }

        public IntPtr WParam
        {
            get { return wparam; }
            set { wparam = value; }
        }

        public IntPtr LParam
        {
            get { return lparam; }
            set { lparam = value; }
        }

        public IntPtr Result
        {
            get { return result; }
            set { result = value; }
        }

        /// <summary>
        ///     Retrieves the LParam marshalled as an instance of the given type.
        /// </summary>
        ///
        public object GetLParam(Type cls)
        {
            // PtrToStructure builds a new object from the memory at lparam, so lparam must point
            // to data laid out as cls. Later changes to that memory do not reach the returned
            // object.
            return Marshal.PtrToStructure(lparam, cls);
        }

        /// <summary>
        ///     Creates a new message.
        /// </summary>
        ///
        public static Message Create(IntPtr hWnd, int msg,
                                     IntPtr wparam, IntPtr lparam)
        {
            Message m = new Message();
            m.hWnd = hWnd;
            m.msg = msg;
            m.wparam = wparam;
            m.lparam = lparam;
            // A new message carries no reply value until a handler sets Result.
            m.result = IntPtr.Zero;

            return m;
        }

        /// <summary>
        ///     Indicates whether this instance and a specified object are
        ///     equal.
        /// </summary>
        ///
        public override bool Equals(object o)
        {
            // Null and boxed values of any other type are never equal to a message.
            if (!(o is Message))
            {
                return false;
            }
            Message m = (Message)o;
            // Result takes part in equality, so two otherwise identical messages differ once a
            // handler sets Result on one of them.
            return HWnd == m.HWnd
                && Msg == m.Msg
                && WParam == m.WParam
                && LParam == m.LParam
                && Result == m.Result;
        }

        /// <summary>
        ///     Indicates whether two instances are not equal.
        /// </summary>
        public static bool operator !=(Message a, Message b)
        {
            return !a.Equals(b);
        }

        /// <summary>
        ///     Indicates whether two instances are equal.
        /// </summary>
        public static bool operator ==(Message a, Message b)
        {
            return a.Equals(b);
        }

        /// <summary>
        ///     Retrieves a hash code representing this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Only the handle and the message id feed the hash, which stays consistent with Equals
            // because equal messages share both. Example: hWnd 0x10 and msg 0x0F give (0x10 << 4)
            // | 0x0F = 0x10F.
            return ((int)hWnd << 4) | msg;
        }

        /// <summary>
        ///     Retrieves a string that represents this instance.
        /// </summary>
        public override string ToString()
        {
            return MessageDecoder.Decode(this);
        }
    }
}
