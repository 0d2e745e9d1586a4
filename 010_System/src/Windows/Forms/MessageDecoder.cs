/*
 * Turns a window message into readable text by matching its number against several message enums.
 * TryDecode first looks the number up in WM. Only if that fails does it try each control message
 * enum and collect every match in a PossiblyOneOfDecodedMessages, since one number can name
 * different messages for different controls. Matches become DecodedMessage nodes, which can hold
 * child messages. The tree is written through Write with two spaces of indent per level. A number
 * that nothing matches is printed as hex followed by "- unknown".
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Native;
using System.Text;

namespace System.Windows.Forms
{
    public static class MessageDecoder
    {
        /// <summary>
        /// Non-verbose output is just the name text. Verbose output adds the hex number and the raw
        /// hwnd, wparam, lparam and result.
        /// </summary>
        public static string Decode(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam, IntPtr result, bool verbose)
        {
            DecodedMessageBase message;
            if (TryDecode(hWnd, msg, wparam, lparam, result, out message))
            {
                return message.ToString(verbose);
            }
            // If no enum names 0xC123, for example, the result is "0xC123 - unknown".
            return string.Format("0x{0:X} - unknown", msg);
        }

        public static string Decode(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam, IntPtr result)
        {
            return Decode(hWnd, msg, wparam, lparam, result, false);
        }

        private static bool TryDecode(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam, IntPtr result, out DecodedMessageBase decodedMessage)
        {
            // A WM match wins outright, and the control enums are not consulted.
            if (!TryDecode(hWnd, (WM)msg, wparam, lparam, result, out decodedMessage))
            {
                // The collector is built before the checks. Each overload below sets
                // decodedMessage to null on a miss, so only real matches are added.
                var manyDecodedMesssages = new PossiblyOneOfDecodedMessages(hWnd, msg, wparam, lparam, result);

                if (TryDecode(hWnd, (BM)msg, wparam, lparam, result, out decodedMessage))
                {
                    manyDecodedMesssages.Add(decodedMessage);
                }
                if (TryDecode(hWnd, (CB)msg, wparam, lparam, result, out decodedMessage))
                {
                    manyDecodedMesssages.Add(decodedMessage);
                }
                if (TryDecode(hWnd, (CCM)msg, wparam, lparam, result, out decodedMessage))
                {
                    manyDecodedMesssages.Add(decodedMessage);
                }
                if (TryDecode(hWnd, (DTM)msg, wparam, lparam, result, out decodedMessage))
                {
                    manyDecodedMesssages.Add(decodedMessage);
                }
                if (TryDecode(hWnd, (EM)msg, wparam, lparam, result, out decodedMessage))
                {
                    manyDecodedMesssages.Add(decodedMessage);
                }
                if (TryDecode(hWnd, (_EM)msg, wparam, lparam, result, out decodedMessage))
                {
                    manyDecodedMesssages.Add(decodedMessage);
                }
                if (TryDecode(hWnd, (LVM)msg, wparam, lparam, result, out decodedMessage))
                {
                    manyDecodedMesssages.Add(decodedMessage);
                }
                if (TryDecode(hWnd, (PBM)msg, wparam, lparam, result, out decodedMessage))
                {
                    manyDecodedMesssages.Add(decodedMessage);
                }
                if (TryDecode(hWnd, (TCM)msg, wparam, lparam, result, out decodedMessage))
                {
                    manyDecodedMesssages.Add(decodedMessage);
                }
                if (TryDecode(hWnd, (UDM)msg, wparam, lparam, result, out decodedMessage))
                {
                    manyDecodedMesssages.Add(decodedMessage);
                }

                // An empty collector is dropped, so the caller falls back to the unknown text. A
                // single match is still wrapped, and its Write prints it without the "One of the
                // following:" header.
                if (manyDecodedMesssages.Count > 0)
                {
                    decodedMessage = manyDecodedMesssages;
                }
                else
                {
                    decodedMessage = null;
                }
            }

            return decodedMessage != null;
        }

        private static bool TryDecode(IntPtr hWnd, WM msg, IntPtr wparam, IntPtr lparam, IntPtr result, out DecodedMessageBase decodedMessage)
        {
            DecodedMessageBase subMessage;

            // Casting any int to the enum succeeds, so the name lookup in TryDecode<T> decides
            // whether the message is known.
            if (TryDecode<WM>(hWnd, msg, wparam, lparam, result, out decodedMessage))
            {
                //Handle special cases of specific messages
                switch (msg)
                {
                    case WM.PARENTNOTIFY:
                        // For a parent notification, the message number that Win32.LODWORD takes
                        // from wparam is decoded again through the int overload. The result is
                        // stored as LParamMessage, so it is written with the "LParam: " prefix.
                        if (TryDecode(hWnd, (int)Win32.LODWORD((ulong)(long)wparam), wparam, lparam, result, out subMessage))
                        {
                            ((DecodedMessage)decodedMessage).LParamMessage = subMessage;
                        }
                        break;

                    default:
                        break;
                }
            }
            else if ((msg & WM.REFLECT) == WM.REFLECT)
            {
                // When all the REFLECT bits are set and the value has no WM name, the node is
                // labelled WM_REFLECT. The number minus 0x2000 is then decoded as its SubMessage.
                // If 0x2111 passes the test, for example, the inner decode runs on 0x111, and it
                // may itself produce a list of candidates.
                decodedMessage = new DecodedMessage(hWnd, (int)msg, wparam, lparam, result, "WM_REFLECT");

                if (TryDecode(hWnd, ((int)msg - 0x2000), wparam, lparam, result, out subMessage))
                {
                    ((DecodedMessage)decodedMessage).SubMessage = subMessage;
                }
            }
            else
            {
                // With neither a WM name nor the REFLECT bits, the int overload moves on to the
                // control enums.
                decodedMessage = null;
            }

            return decodedMessage != null;
        }

        private static bool TryDecode(IntPtr hWnd, BM msg, IntPtr wparam, IntPtr lparam, IntPtr result, out DecodedMessageBase decodedMessage)
        {
            // This overload, like the nine after it, adds nothing to the generic name lookup. The
            // int overload selects it by casting the number to BM.
            if (TryDecode<BM>(hWnd, msg, wparam, lparam, result, out decodedMessage))
            {
            }
            else
            {
                decodedMessage = null;
            }

            return decodedMessage != null;
        }

        private static bool TryDecode(IntPtr hWnd, CB msg, IntPtr wparam, IntPtr lparam, IntPtr result, out DecodedMessageBase decodedMessage)
        {
            if (TryDecode<CB>(hWnd, msg, wparam, lparam, result, out decodedMessage))
            {
            }
            else
            {
                decodedMessage = null;
            }

            return decodedMessage != null;
        }

        private static bool TryDecode(IntPtr hWnd, CCM msg, IntPtr wparam, IntPtr lparam, IntPtr result, out DecodedMessageBase decodedMessage)
        {
            if (TryDecode<CCM>(hWnd, msg, wparam, lparam, result, out decodedMessage))
            {
            }
            else
            {
                decodedMessage = null;
            }

            return decodedMessage != null;
        }

        private static bool TryDecode(IntPtr hWnd, DTM msg, IntPtr wparam, IntPtr lparam, IntPtr result, out DecodedMessageBase decodedMessage)
        {
            if (TryDecode<DTM>(hWnd, msg, wparam, lparam, result, out decodedMessage))
            {
            }
            else
            {
                decodedMessage = null;
            }

            return decodedMessage != null;
        }

        private static bool TryDecode(IntPtr hWnd, EM msg, IntPtr wparam, IntPtr lparam, IntPtr result, out DecodedMessageBase decodedMessage)
        {
            if (TryDecode<EM>(hWnd, msg, wparam, lparam, result, out decodedMessage))
            {
            }
            else
            {
                decodedMessage = null;
            }

            return decodedMessage != null;
        }

        private static bool TryDecode(IntPtr hWnd, _EM msg, IntPtr wparam, IntPtr lparam, IntPtr result, out DecodedMessageBase decodedMessage)
        {
            if (TryDecode<_EM>(hWnd, msg, wparam, lparam, result, out decodedMessage))
            {
            }
            else
            {
                decodedMessage = null;
            }

            return decodedMessage != null;
        }

        private static bool TryDecode(IntPtr hWnd, LVM msg, IntPtr wparam, IntPtr lparam, IntPtr result, out DecodedMessageBase decodedMessage)
        {
            if (TryDecode<LVM>(hWnd, msg, wparam, lparam, result, out decodedMessage))
            {
            }
            else
            {
                decodedMessage = null;
            }

            return decodedMessage != null;
        }

        private static bool TryDecode(IntPtr hWnd, PBM msg, IntPtr wparam, IntPtr lparam, IntPtr result, out DecodedMessageBase decodedMessage)
        {
            if (TryDecode<PBM>(hWnd, msg, wparam, lparam, result, out decodedMessage))
            {
            }
            else
            {
                decodedMessage = null;
            }

            return decodedMessage != null;
        }

        private static bool TryDecode(IntPtr hWnd, TCM msg, IntPtr wparam, IntPtr lparam, IntPtr result, out DecodedMessageBase decodedMessage)
        {
            if (TryDecode<TCM>(hWnd, msg, wparam, lparam, result, out decodedMessage))
            {
            }
            else
            {
                decodedMessage = null;
            }

            return decodedMessage != null;
        }

        private static bool TryDecode(IntPtr hWnd, UDM msg, IntPtr wparam, IntPtr lparam, IntPtr result, out DecodedMessageBase decodedMessage)
        {
            if (TryDecode<UDM>(hWnd, msg, wparam, lparam, result, out decodedMessage))
            {
            }
            else
            {
                decodedMessage = null;
            }

            return decodedMessage != null;
        }

        /// <summary>
        /// Only enum types are passed here. For them, ToString gives the member name when the value
        /// is defined and the number otherwise.
        /// </summary>
        private static bool TryDecode<T>(IntPtr hWnd, T msg, IntPtr wparam, IntPtr lparam, IntPtr result, out DecodedMessageBase decodedMessage)
            where T : struct, IConvertible
        {
            decodedMessage = null;

            var msgAsString = msg.ToString(CultureInfo.InvariantCulture);
            // A defined value prints as its member name, which cannot start with a digit, while an
            // undefined one prints as its number. The name is prefixed with the enum type, so a BM
            // member X becomes "BM_X".
            if (!char.IsDigit(msgAsString[0]))
            {
                // ToInt32 recovers the numeric value stored in the node.
                decodedMessage = new DecodedMessage(hWnd, msg.ToInt32(null), wparam, lparam, result, string.Format("{0}_{1}", typeof(T).Name, msgAsString));
            }

            return decodedMessage != null;
        }

        /// <summary>
        /// Every Message overload ends in the overload taking the raw fields; the forms without
        /// verbose pass false.
        /// </summary>
        public static string Decode(this Message message)
        {
            return message.Decode(false);
        }

        public static string Decode(this Message message, bool verbose)
        {
            return Decode(ref message, verbose);
        }

        /// <summary>
        /// Calls the extension on the struct, which comes back through Decode(ref Message, bool).
        /// </summary>
        public static string Decode(ref Message message)
        {
            return message.Decode(false);
        }

        public static string Decode(ref Message message, bool verbose)
        {
            return Decode(message.HWnd, message.Msg, message.WParam, message.LParam, message.Result, verbose);
        }

        private abstract class DecodedMessageBase
        {
            /// <summary>
            /// Keeps the raw message fields, so verbose output can print them at any nesting level.
            /// </summary>
            protected DecodedMessageBase(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, IntPtr result)
            {
                HWnd = hWnd;
                Msg = msg;
                WParam = wParam;
                LParam = lParam;
                Result = result;
            }

            protected IntPtr HWnd
            {
                get;
                private set;
            }

            protected IntPtr LParam
            {
                get;
                private set;
            }

            protected int Msg
            {
                get;
                private set;
            }

            protected IntPtr Result
            {
                get;
                private set;
            }

            protected IntPtr WParam
            {
                get;
                private set;
            }

            public abstract void Write(TextWriter writer, int depth, string prefix, bool verbose);

            /// <summary>
            /// Renders the whole tree at depth 0 with no prefix. Lines are joined by the writer's
            /// newline, and no newline follows the last one.
            /// </summary>
            public string ToString(bool verbose)
            {
                var sb = new StringBuilder();
                using (var tw = new StringWriter(sb))
                {
                    this.Write(tw, 0, null, verbose);
                }

                return sb.ToString();
            }

            /// <summary>
            /// Depth 0 writes nothing; depth 3 writes six spaces.
            /// </summary>
            protected void WriteIndent(TextWriter writer, int depth)
            {
                if (depth != 0)
                {
                    writer.Write(new string(' ', depth * 2));
                }
            }
        }

        /// <summary>
        /// Holds every control-message reading of one number, in the order TryDecode tried the
        /// enums.
        /// </summary>
        private class PossiblyOneOfDecodedMessages : DecodedMessageBase
            , ICollection<DecodedMessageBase>
        {
            private IList<DecodedMessageBase> _InternalCollection;

            public PossiblyOneOfDecodedMessages(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, IntPtr result)
                : base(hWnd, msg, wParam, lParam, result)
            {
                this._InternalCollection = new List<DecodedMessageBase>();
            }

            public int Count
            {
                get
                {
                    return this._InternalCollection.Count;
                }
            }

            public bool IsReadOnly
            {
                get
                {
                    return false;
                }
            }

            public void Add(DecodedMessageBase value)
            {
                this._InternalCollection.Add(value);
            }

            public void Clear()
            {
                this._InternalCollection.Clear();
            }

            public bool Contains(DecodedMessageBase item)
            {
                return this._InternalCollection.Contains(item);
            }

            public void CopyTo(DecodedMessageBase[] array, int arrayIndex)
            {
                this._InternalCollection.CopyTo(array, arrayIndex);
            }

            public bool Remove(DecodedMessageBase item)
            {
                return this._InternalCollection.Remove(item);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            public IEnumerator<DecodedMessageBase> GetEnumerator()
            {
                return this._InternalCollection.GetEnumerator();
            }

            public override void Write(TextWriter writer, int depth, string prefix, bool verbose)
            {
                // A single candidate is written as if it stood alone, at the same depth and with
                // the same prefix.
                if (this._InternalCollection.Count == 1)
                {
                    this.WriteIndent(writer, depth);
                    this._InternalCollection[0].Write(writer, depth, prefix, verbose);
                }
                else
                {
                    this.WriteIndent(writer, depth);
                    // Otherwise the header comes first, and each candidate follows on its own line
                    // one level deeper, with no newline after the last.
                    writer.Write("One of the following:");
                    writer.WriteLine();

                    for (int i = 0; i < this._InternalCollection.Count; i++)
                    {
                        this._InternalCollection[i].Write(writer, depth + 1, prefix, verbose);
                        if (i < this._InternalCollection.Count - 1)
                        {
                            writer.WriteLine();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A named message node. Each of its four optional children is written on its own line, one
        /// level deeper, after the node's own text.
        /// </summary>
        private class DecodedMessage : DecodedMessageBase
        {
            /// <summary>
            /// Name text such as "WM_REFLECT", or a type-and-member name from the generic lookup.
            /// </summary>
            private string _Message;

            public DecodedMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, IntPtr result, string message)
                : base(hWnd, msg, wParam, lParam, result)
            {
                this._Message = message;
            }

            public DecodedMessageBase LParamMessage
            {
                get;
                set;
            }

            public DecodedMessageBase ResultMessage
            {
                get;
                set;
            }

            public DecodedMessageBase SubMessage
            {
                get;
                set;
            }

            public DecodedMessageBase WParamMessage
            {
                get;
                set;
            }

            public override void Write(TextWriter writer, int depth, string prefix, bool verbose)
            {
                this.WriteIndent(writer, depth);

                if (!string.IsNullOrEmpty(prefix))
                {
                    writer.Write(prefix);
                }
                if (verbose)
                {
                    // Trimming (" " + name) leaves no stray space when the name is null or empty.
                    // Msg 0x2111 named WM_REFLECT, for example, prints "msg=0x2111 WM_REFLECT
                    // hwnd=0x…". The pointers are cast to long for the hex format items.
                    writer.Write(
                        "msg=0x{0:X}{1} hwnd=0x{2:X} wparam=0x{3:X} lparam=0x{4:X} result=0x{5:X}",
                        this.Msg,
                        (" " + this._Message).TrimEnd(),
                        (long)this.HWnd,
                        (long)this.WParam,
                        (long)this.LParam,
                        (long)this.Result
                    );
                }
                else
                {
                    writer.Write(this._Message);
                }

                // Children come in a fixed order: SubMessage with no prefix, then WParam, LParam
                // and Result with their labels. Each child starts with a line break, since the
                // node's own line is not otherwise ended.
                if (this.SubMessage != null)
                {
                    writer.WriteLine();
                    this.SubMessage.Write(writer, depth + 1, null, verbose);
                }
                if (this.WParamMessage != null)
                {
                    writer.WriteLine();
                    this.WParamMessage.Write(writer, depth + 1, "WParam: ", verbose);
                }
                if (this.LParamMessage != null)
                {
                    writer.WriteLine();
                    this.LParamMessage.Write(writer, depth + 1, "LParam: ", verbose);
                }
                if (this.ResultMessage != null)
                {
                    writer.WriteLine();
                    this.ResultMessage.Write(writer, depth + 1, "Result: ", verbose);
                }
            }
        }
    }
}
