/*
 * Turns Windows Forms messages into indented, readable lines on the Debug output. It names message
 * and notification codes from a fixed set of enum types, and it dumps the structures that pointer
 * parameters address. TryWriteMessage wraps a Message in a WriteMessageContext and offers it to
 * the reflected-bit, common, tab-control and OLE-control writers in turn, stopping at the first
 * that claims it. WmNotify hands the payload to notification writers through a child
 * WriteNotificationContext. Each context prints its title lazily, on its first Indent or Write.
 * ValueWriters dumps structures by reflection, building one cached writer per type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Native;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Annotations = Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages {

    /// <summary>
    /// Decodes <see cref="Message"/> instances to output a readable stream of debug information.
    /// </summary>
    internal static class WindowsMessageDecoder {
        /// <summary>
        /// Enum types whose member names label the Msg value of a message. Each gets its own
        /// int-keyed table in _MessageEnumNamesLookup, and their names are pooled by value in
        /// _Messages. A listed type that is not an enum with an integral underlying type makes the
        /// type initializer throw, and every later use of the decoder then fails with
        /// TypeInitializationException.
        /// </summary>
        private static readonly Type[] _MessageTypes = new[] {
            typeof(ACM),
            typeof(BM),
            typeof(CB),
            typeof(CCM),
            typeof(DTM),
            typeof(EM),
            typeof(_EM),
            typeof(HDM),
            typeof(LB),
            typeof(LVM),
            typeof(PBM),
            typeof(SBM),
            typeof(TCM),
            typeof(TB),
            typeof(UDM),
            typeof(WM),
            typeof(OCM),
        };
        /// <summary>
        /// Enum types whose member names label notification codes. These are the code field of the
        /// header that WmNotify reads, and the WParam high word that WmCommand passes to
        /// GetNotificationEnumName. They feed _NotificationEnumNamesLookup and _Notifications the
        /// same way the message types feed their tables.
        /// </summary>
        private static readonly Type[] _NotificationTypes = new[] {
            typeof(NM),
            typeof(ACN),
            typeof(BN),
            typeof(CBN),
            typeof(DTN),
            typeof(EN),
            typeof(HDN),
            typeof(LBN),
            typeof(LVN),
            typeof(SBN),
            typeof(TCN),
            typeof(TBN),
            typeof(UDN),
        };
        /// <summary>
        /// Static fields initialize in textual order, so the type arrays must stay above these
        /// lookups and the lookups above the merged tables. If a line moves up,
        /// CreateEnumNamesLookup or MergeLookup receives null, and the type initializer throws.
        /// Each inner table maps a value to the text 'TypeName_MemberName'.
        /// </summary>
        private static readonly IDictionary<Type, IDictionary<int, string>> _MessageEnumNamesLookup = CreateEnumNamesLookup(_MessageTypes);
        /// <summary>
        /// Read by GetNotificationEnumName when a context has set CodeType. For example, with
        /// CodeType set to typeof(LVN), only that one enum's table is searched for the code.
        /// </summary>
        private static readonly IDictionary<Type, IDictionary<int, string>> _NotificationEnumNamesLookup = CreateEnumNamesLookup(_NotificationTypes);
        /// <summary>
        /// Pools the names of every table by value, so a Msg that several enums define maps to all
        /// of their names. GetMessageEnumName joins such a list with ', ' when no MsgType narrows
        /// the search.
        /// </summary>
        private static IDictionary<int, List<string>> _Messages = MergeLookup(_MessageEnumNamesLookup);
        private static IDictionary<int, List<string>> _Notifications = MergeLookup(_NotificationEnumNamesLookup);
        /// <summary>
        /// Per-type cache for GetEnumNamesAndValuesUInt64. Values are widened to ulong, so masks
        /// from enums of any width compare alike. Unlike the tables above, it fills lazily, on the
        /// first request for each enum type.
        /// </summary>
        private static IDictionary<Type, IDictionary<string, ulong>> _EnumNameValueCache = new Dictionary<Type, IDictionary<string, ulong>>();

        /// <summary>
        /// Builds one value-to-name table per type, and runs only during type initialization. An
        /// empty sequence gives an empty lookup. A type listed twice keeps the table from its last
        /// occurrence, because the indexer overwrites.
        /// </summary>
        private static IDictionary<Type, IDictionary<int, string>> CreateEnumNamesLookup(IEnumerable<Type> types) {
            var lookup = new Dictionary<Type, IDictionary<int, string>>();
            foreach (var type in types) {
                lookup[type] = GetEnumValuesInt32AndNamesImpl(type);
            }
            return lookup;
        }
        /// <summary>
        /// Returns the cached name-to-value table for T and builds it on the first request. The
        /// constraint admits any struct with these interfaces, but Enum.GetNames in the builder
        /// throws ArgumentException for a T that is not an enum.
        /// </summary>
        private static IDictionary<string, ulong> GetEnumNamesAndValuesUInt64<T>() where T : struct, IComparable, IFormattable, IConvertible {
            IDictionary<string, ulong> values;
            if (!_EnumNameValueCache.TryGetValue(typeof(T), out values)) {
                _EnumNameValueCache[typeof(T)] = values = GetEnumNamesAndValuesUInt64Impl<T>();
            }
            return values;
        }
        /// <summary>
        /// Fills a table keyed by 'TypeName_MemberName' with each member's value widened to ulong
        /// through EnumToUInt64Converter&lt;T&gt;. Signed members are sign-extended, so a member of
        /// -1 is stored as 0xFFFFFFFFFFFFFFFF. The table is registered in the cache before it is
        /// filled, and the caller stores the same instance again afterwards.
        /// </summary>
        private static IDictionary<string, ulong> GetEnumNamesAndValuesUInt64Impl<T>() where T : struct, IComparable, IFormattable, IConvertible {
            var type = typeof(T);
            var table = new Dictionary<string, ulong>();
            _EnumNameValueCache[type] = table;
            // Enum.GetNames and Enum.GetValues return members in the same order, so index i pairs
            // each name with its own value.
            var names = Enum.GetNames(type);
            var values = Enum.GetValues(type);
            for (int i = 0; i < names.Length; i++) {
                // For an enum Foo with member Bar the key is 'Foo_Bar', the same text the
                // int-keyed tables produce for that member.
                var name = string.Format("{0}_{1}", type.Name, names[i]);
                table[name] = EnumToUInt64Converter<T>.Convert((T)values.GetValue(i));
            }
            return table;
        }
        /// <summary>
        /// Maps each member value, narrowed to int by EnumToInt32Converter, to
        /// 'TypeName_MemberName'. Int keys let the tables be probed directly with Message.Msg or an
        /// NMHDR code. In an unchecked build, an unsigned member of 0xFFFFFFFF becomes key -1, the
        /// same int that a Msg holding those bits reads as.
        /// </summary>
        private static IDictionary<int, string> GetEnumValuesInt32AndNamesImpl([Annotations.NotNull] Type type) {
            if (type == null) { throw new ArgumentNullException("type"); }

            var table = new Dictionary<int, string>();
            var convertDelegate = EnumToInt32Converter.GetConvertDelegate(type);
            var names = Enum.GetNames(type);
            var values = Enum.GetValues(type);
            for (int i = 0; i < names.Length; i++) {
                var value = convertDelegate(values.GetValue(i));
                // When members share a value, the first one in GetNames order keeps the slot. For
                // example, if A = 5 and B = 5 in enum T and A comes first, key 5 maps to 'T_A'. B
                // never appears in this table, so an alias is never shown.
                if (!table.ContainsKey(value)) {
                    table[value] = string.Format("{0}_{1}", type.Name, names[i]);
                }
            }
            return table;
        }
        /// <summary>
        /// Formats a flags value as member names joined by ' | '. Zero gets its own branch.
        /// Otherwise, members are tried in the order the cached table enumerates them, and leftover
        /// bits are appended as hex without a prefix. For example, with T_A = 1 and T_B = 2, the
        /// value 0x13 prints the two names followed by '10'.
        /// </summary>
        private static string GetFlagsEnum<T>(T value) where T : struct, IComparable, IFormattable, IConvertible {
            string result;

            var uint64 = EnumToUInt64Converter<T>.Convert(value);
            var namesAndValues = GetEnumNamesAndValuesUInt64<T>();
            if (uint64 == 0) {
                // Zero cannot be matched bit by bit. The first zero-valued member names it; if
                // there is none, FirstOrDefault yields a default pair with a null Key, and the
                // text falls back to '0'.
                result = namesAndValues.FirstOrDefault(x => x.Value == 0).Key ?? "0";
            }
            else {
                var parts = new List<string>();
                foreach (var item in GetEnumNamesAndValuesUInt64<T>()) {
                    var v = item.Value;
                    // A zero-valued member would match every value, because (x & 0) == 0 always
                    // holds, so such members are skipped in the bit loop.
                    if (v == 0) { continue; }
                    // A member is named only while all of its bits are still set. A composite such
                    // as T_AB = 3 is printed only if it is reached before T_A or T_B has cleared
                    // one of those bits.
                    if ((uint64 & v) == v) {
                        parts.Add(item.Key);
                        // Clearing the matched bits stops later members from reusing them. What
                        // remains at the end is exactly the set of bits that no member named.
                        uint64 &= ~v;
                        // Stops early once every bit has been named, so the remaining members are
                        // not examined.
                        if (uint64 == 0) {
                            break;
                        }
                    }
                }
                if (uint64 != 0) {
                    parts.Add(uint64.ToString("X"));
                }
                result = string.Join(" | ", parts);
            }
            return result;
        }
        /// <summary>
        /// Names a message value. With a null type, it joins every pooled name for the value, e.g.
        /// 'A_X, B_X' when enums A and B both define it, or falls back to lowercase hex without a
        /// prefix such as '1a'. With a type, only that type's table is searched; a miss prints
        /// '(TypeName)value' in decimal, e.g. '(TCM)4935'.
        /// </summary>
        private static string GetMessageEnumName([Annotations.CanBeNull] Type type, int value) {
            string name;
            if (type == null) {
                List<string> names;
                name = _Messages.TryGetValue(value, out names) ?
                    string.Join(", ", names) :
                    value.ToString("x");
            }
            else {
                string name2;
                IDictionary<int, string> table;
                name = _MessageEnumNamesLookup.TryGetValue(type, out table) && table.TryGetValue(value, out name2) ?
                    name2 :
                    string.Format("({0}){1}", type.Name, value);
            }
            return name;
        }
        /// <summary>
        /// Mirrors GetMessageEnumName over the notification tables. WmCommand passes null, so a
        /// control notification code is named from every notification enum at once. A notification
        /// context passes the CodeType that its handler set.
        /// </summary>
        private static string GetNotificationEnumName([Annotations.CanBeNull] Type type, int value) {
            string name;
            if (type == null) {
                List<string> names;
                name = _Notifications.TryGetValue(value, out names) ?
                    string.Join(", ", names) :
                    value.ToString("x");
            }
            else {
                string name2;
                IDictionary<int, string> table;
                name = _NotificationEnumNamesLookup.TryGetValue(type, out table) && table.TryGetValue(value, out name2) ?
                    name2 :
                    string.Format("({0}){1}", type.Name, value);
            }
            return name;
        }
        /// <summary>
        /// Inverts the per-type tables into value → list of names across all types. Each list grows
        /// in the order the lookup yields its tables. A single table adds at most one name per
        /// value, because its own keys are unique.
        /// </summary>
        private static IDictionary<int, List<string>> MergeLookup(IDictionary<Type, IDictionary<int, string>> lookup) {
            var ret = new Dictionary<int, List<string>>();
            foreach (var table in lookup.Values) {
                foreach (var kvp in table) {
                    List<string> list;
                    if (!ret.TryGetValue(kvp.Key, out list)) {
                        ret[kvp.Key] = list = new List<string>();
                    }
                    list.Add(kvp.Value);
                }
            }
            return ret;
        }
        /// <summary>
        /// Entry point without the result. The message is only read, since its fields are copied
        /// into a new context. Returns true when a writer decoded the message; false means only the
        /// title line was printed.
        /// </summary>
        public static bool TryWriteMessage(ref Message m) {
            return TryWriteMessage(ref m, false);
        }
        /// <summary>
        /// includeResult adds m.Result, as it stands at this call, to the title, and lets handlers
        /// such as WmNcHitTest print it decoded.
        /// </summary>
        public static bool TryWriteMessage(ref Message m, bool includeResult) {
            var context = new WriteMessageContext(ref m, includeResult);
            return TryWriteMessage(context);
        }
        /// <summary>
        /// Offers the context to each writer in turn. Because || stops at the first writer that
        /// returns true, a Msg with the reflected bit never reaches the enum switches, and one
        /// decoded by the common writer never reaches the tab-control or OLE writers. A writer that
        /// returns false has written nothing.
        /// </summary>
        private static bool TryWriteMessage(WriteMessageContext context) {
            bool flag =
                CommonWindowsMessages.TryWriteCommonWindowsBitmaskMessage(context) ||
                CommonWindowsMessages.TryWriteCommonWindowsMessage(context) ||
                TabControlMessages.TryWriteTabControlMessage(context) ||
                OleControlMessages.TryWriteOleControlMessage(context);

            // Indent prints the title if no writer has, so every call produces at least the header
            // line. The Unindent that follows puts the shared Debug indent level back where it was
            // on entry.
            context.Indent();
            context.Unindent();
            return flag;
        }
        /// <summary>
        /// Tries the notification writers in order until one returns true. If none recognizes the
        /// code, nothing is printed for the notification, not even its title, because only the
        /// handlers call Indent on this context.
        /// </summary>
        private static bool TryWriteNotification(WriteNotificationContext context) {
            return
               CommonNotifications.TryWriteCommonNotification(context) ||
               ListViewNotifications.TryWriteListViewNotification(context);
        }

        /// <summary>
        /// Writers for notification codes of the NM enum. Each handler sets CodeType, then calls
        /// Indent, which prints the title, and returns true. NmCustomDraw is the only one that
        /// writes a body line.
        /// </summary>
        static class CommonNotifications {
            /// <summary>
            /// CodeType must be set before Indent, because the title is formatted during Indent.
            /// With CodeType still null, CodeText would list the name from every notification enum
            /// that shares the code.
            /// </summary>
            private static bool NmChar(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmClick(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            /// <summary>
            /// Copies an NMCUSTOMDRAW from the memory LParam points to, through
            /// Marshal.PtrToStructure. LParam must address memory with that layout. The header read
            /// by the context constructor comes from the start of the same memory.
            /// </summary>
            private static bool NmCustomDraw(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();
                
                var lParam = context.LParamAsStruct<NMCUSTOMDRAW>();
                // WriteLine(object) prints the field through its ToString, so the value's own type
                // decides the text: an enum shows a member name, an integer shows decimal.
                context.WriteLine(lParam.dwDrawStage);
                
                context.Unindent();
                return true;
            }
            private static bool NmCustomText(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmDblClk(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmFontChanged(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmGetCustomSplitRect(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmHover(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmKeyDown(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmKillFocus(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmLDown(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmNcHittest(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmOutOfMemory(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmRClick(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmRDblClk(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmRDown(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmReleasedCapture(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmReturn(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmSetCursor(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmSetFocus(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmThemeChanged(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool NmToolTipsCreated(WriteNotificationContext context) {
                context.CodeType = typeof(NM);
                context.Indent();

                context.Unindent();
                return true;
            }
            /// <summary>
            /// Dispatches on the header code cast to NM. A code that matches no case returns false,
            /// so TryWriteNotification goes on to the list-view writers.
            /// </summary>
            internal static bool TryWriteCommonNotification(WriteNotificationContext context) {
                bool flag;
                switch ((NM)context.Code) {
                    case NM.NM_CUSTOMTEXT:
                        flag = NmCustomText(context);
                        break;
                    case NM.NM_FONTCHANGED:
                        flag = NmFontChanged(context);
                        break;
                    case NM.NM_THEMECHANGED:
                        flag = NmThemeChanged(context);
                        break;
                    case NM.NM_RDOWN:
                        flag = NmRDown(context);
                        break;
                    case NM.NM_LDOWN:
                        flag = NmLDown(context);
                        break;
                    case NM.NM_TOOLTIPSCREATED:
                        flag = NmToolTipsCreated(context);
                        break;
                    case NM.NM_CHAR:
                        flag = NmChar(context);
                        break;
                    case NM.NM_SETCURSOR:
                        flag = NmSetCursor(context);
                        break;
                    case NM.NM_RELEASEDCAPTURE:
                        flag = NmReleasedCapture(context);
                        break;
                    case NM.NM_KEYDOWN:
                        flag = NmKeyDown(context);
                        break;
                    case NM.NM_NCHITTEST:
                        flag = NmNcHittest(context);
                        break;
                    case NM.NM_HOVER:
                        flag = NmHover(context);
                        break;
                    case NM.NM_CUSTOMDRAW:
                        flag = NmCustomDraw(context);
                        break;
                    case NM.NM_KILLFOCUS:
                        flag = NmKillFocus(context);
                        break;
                    case NM.NM_SETFOCUS:
                        flag = NmSetFocus(context);
                        break;
                    case NM.NM_RDBLCLK:
                        flag = NmRDblClk(context);
                        break;
                    case NM.NM_RCLICK:
                        flag = NmRClick(context);
                        break;
                    case NM.NM_RETURN:
                        flag = NmReturn(context);
                        break;
                    case NM.NM_DBLCLK:
                        flag = NmDblClk(context);
                        break;
                    case NM.NM_CLICK:
                        flag = NmClick(context);
                        break;
                    case NM.NM_OUTOFMEMORY:
                        flag = NmOutOfMemory(context);
                        break;
                    case NM.NM_GETCUSTOMSPLITRECT:
                        flag = NmGetCustomSplitRect(context);
                        break;
                    default:
                        flag = false;
                        break;
                }
                return flag;
            }
        }

        /// <summary>
        /// Writers for LVN notification codes. Each sets CodeType to typeof(LVN) so the title names
        /// the code from that enum alone, prints the title through Indent, and returns true.
        /// </summary>
        static class ListViewNotifications {
            private static bool LvnBeginDrag(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnBeginLabelEdit(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnBeginRDrag(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnBeginScroll(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnColumnClick(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnColumnDropDown(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnColumnOverflowClick(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnDeleteAllItems(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnDeleteItem(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnEndLabelEdit(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnEndScroll(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnGetDispInfo(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnGetEmptyMarkup(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnGetTipInfo(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnHotTrack(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnIncrementalSearch(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnInsertItem(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnItemActivate(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnItemChanged(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnItemChanging(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnKeyDown(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnLinkClick(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnMarqueeBegin(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnOdCacheHint(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnOdFindItem(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnOdStateChanged(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            private static bool LvnSetDispInfo(WriteNotificationContext context) {
                context.CodeType = typeof(LVN);
                context.Indent();

                context.Unindent();
                return true;
            }
            /// <summary>
            /// flag starts false and the switch has no default, so a code not listed here returns
            /// false, and the notification prints no title of its own.
            /// </summary>
            internal static bool TryWriteListViewNotification(WriteNotificationContext context) {
                bool flag = false;
                switch ((LVN)context.Code) {
                    case LVN.LVN_BEGINLABELEDITW:
                        flag = LvnBeginLabelEdit(context);
                        break;
                    case LVN.LVN_ENDLABELEDITW:
                        flag = LvnEndLabelEdit(context);
                        break;
                    case LVN.LVN_COLUMNCLICK:
                        flag = LvnColumnClick(context);
                        break;
                    case LVN.LVN_BEGINDRAG:
                        flag = LvnBeginDrag(context);
                        break;
                    case LVN.LVN_BEGINRDRAG:
                        flag = LvnBeginRDrag(context);
                        break;
                    case LVN.LVN_ODCACHEHINT:
                        flag = LvnOdCacheHint(context);
                        break;
                    case LVN.LVN_ODFINDITEMW:
                        flag = LvnOdFindItem(context);
                        break;
                    case LVN.LVN_ITEMACTIVATE:
                        flag = LvnItemActivate(context);
                        break;
                    case LVN.LVN_ODSTATECHANGED:
                        flag = LvnOdStateChanged(context);
                        break;
                    case LVN.LVN_HOTTRACK:
                        flag = LvnHotTrack(context);
                        break;
                    case LVN.LVN_GETDISPINFOW:
                        flag = LvnGetDispInfo(context);
                        break;
                    case LVN.LVN_SETDISPINFOW:
                        flag = LvnSetDispInfo(context);
                        break;
                    case LVN.LVN_INCREMENTALSEARCHW:
                        flag = LvnIncrementalSearch(context);
                        break;
                    case LVN.LVN_COLUMNDROPDOWN:
                        flag = LvnColumnDropDown(context);
                        break;
                    case LVN.LVN_COLUMNOVERFLOWCLICK:
                        flag = LvnColumnOverflowClick(context);
                        break;
                    case LVN.LVN_BEGINSCROLL:
                        flag = LvnBeginScroll(context);
                        break;
                    case LVN.LVN_ENDSCROLL:
                        flag = LvnEndScroll(context);
                        break;
                    case LVN.LVN_LINKCLICK:
                        flag = LvnLinkClick(context);
                        break;
                    case LVN.LVN_GETEMPTYMARKUP:
                        flag = LvnGetEmptyMarkup(context);
                        break;
                    case LVN.LVN_ITEMCHANGING:
                        flag = LvnItemChanging(context);
                        break;
                    case LVN.LVN_ITEMCHANGED:
                        flag = LvnItemChanged(context);
                        break;
                    case LVN.LVN_INSERTITEM:
                        flag = LvnInsertItem(context);
                        break;
                    case LVN.LVN_DELETEITEM:
                        flag = LvnDeleteItem(context);
                        break;
                    case LVN.LVN_DELETEALLITEMS:
                        flag = LvnDeleteAllItems(context);
                        break;
                    case LVN.LVN_KEYDOWN:
                        flag = LvnKeyDown(context);
                        break;
                    case LVN.LVN_MARQUEEBEGIN:
                        flag = LvnMarqueeBegin(context);
                        break;
                    case LVN.LVN_GETINFOTIPW:
                        flag = LvnGetTipInfo(context);
                        break;
                }

                return flag;
            }
        }

        /// <summary>
        /// Base for message and notification contexts. It owns the lazily written title and routes
        /// all output through System.Diagnostics.Debug, whose calls are removed from builds without
        /// the DEBUG symbol. The protected helpers turn raw IntPtr parameters into numbers, points,
        /// enums or marshalled structs for the subclasses' public accessors.
        /// </summary>
        abstract class WriteContext {
            /// <summary>
            /// Widens the pointer to long, then narrows it into T's underlying type. For example,
            /// on a 64-bit process 0x100000005 read as an Int32-based enum gives 5.
            /// </summary>
            protected T AsEnum<T>(IntPtr value) where T : struct, IConvertible {
                return CastEnum<T>(value.ToInt64());
            }
            protected Int32 AsInt32(IntPtr value) {
                return Win32.IntPtrToInt32(value);
            }
            protected Point AsPoint(IntPtr value) {
                return Win32.GET_POINT_LPARAM(value);
            }
            /// <summary>
            /// Copies a T out of the memory the pointer addresses. The pointer must address memory
            /// laid out as T. The result is a snapshot, so later changes to that memory don't reach
            /// it.
            /// </summary>
            protected T AsStruct<T>(IntPtr value) {
                return (T)Marshal.PtrToStructure(value, typeof(T));
            }
            /// <summary>
            /// Goes through ToInt64, so on a 32-bit process a value with the top bit set is
            /// sign-extended: 0x80000000 prints as 0xFFFFFFFF80000000. The hWnd and LParam parts of
            /// the title are printed through this path.
            /// </summary>
            protected UInt64 AsUInt64(IntPtr value) {
                return (UInt64)value.ToInt64();
            }
            /// <summary>
            /// Every public Write and WriteLine overload and Indent passes through here, so a
            /// context's first output is always preceded by its title. Because WriteTitle sets the
            /// flag, this method triggers the title at most once.
            /// </summary>
            private void EnsureTitleWritten() {
                if (!_TitleWritten) {
                    WriteTitle(Title);
                }
            }
            protected UInt16 HIWORD(IntPtr value) {
                return Win32.HIWORD(value);
            }
            protected T HIWORDAsEnum<T>(IntPtr value) where T : struct, IConvertible {
                return CastEnum<T>(HIWORD(value));
            }
            /// <summary>
            /// Prints any pending title before it raises the indent level, so the title sits at the
            /// caller's level and the body one level deeper. Debug's indent level is shared by all
            /// contexts, so each Indent must be paired with an Unindent.
            /// </summary>
            public void Indent() {
                EnsureTitleWritten();
                Debug.Indent();
            }
            protected UInt16 LOWORD(IntPtr value) {
                return Win32.LOWORD(value);
            }
            protected T LOWORDAsEnum<T>(IntPtr value) where T : struct, IConvertible {
                return CastEnum<T>(LOWORD(value));
            }
            /// <summary>
            /// Lowers the shared Debug indent level. It writes nothing and does not force the title
            /// out.
            /// </summary>
            public void Unindent() {
                Debug.Unindent();
            }
            public void Write(object value) {
                EnsureTitleWritten();
                Debug.Write(value);
            }
            public void Write(string value) {
                EnsureTitleWritten();
                Debug.Write(value);
            }
            /// <summary>
            /// Formats with string.Format here, so Debug.Write receives one finished string.
            /// </summary>
            public void Write(string format, params object[] args) {
                EnsureTitleWritten();
                Debug.Write(string.Format(format, args));
            }
            public void WriteLine(object value) {
                EnsureTitleWritten();
                Debug.WriteLine(value);
            }
            public void WriteLine(string value) {
                EnsureTitleWritten();
                Debug.WriteLine(value);
            }
            /// <summary>
            /// Uses Debug's format overload. A call with only a string, such as WriteLine(""),
            /// binds to WriteLine(string) instead, so its braces are printed literally.
            /// </summary>
            public void WriteLine(string format, params object[] args) {
                EnsureTitleWritten();
                Debug.WriteLine(format, args);
            }
            /// <summary>
            /// Writes 'paramName: ' and the reflected dump, then ends the line. WriteStruct
            /// produces the same dump but leaves the line open.
            /// </summary>
            public void WriteLineStruct<T>(string paramName, ref T value) where T : struct {
                WriteStruct(paramName, ref value, false);
                this.WriteLine("");
            }
            /// <summary>
            /// StructWriter&lt;T&gt; boxes a copy and inspects that copy. value is passed by ref,
            /// but nothing on this path assigns to it.
            /// </summary>
            private void WriteStruct<T>(string paramName, ref T value, bool condensed) where T : struct {
                WindowsMessageDecoder.StructWriter<T>.Write(this, paramName, ref value, condensed);
            }
            /// <summary>
            /// Leaves the line open, so the text that follows, or the next message's title,
            /// continues on the same line.
            /// </summary>
            public void WriteStruct<T>(string paramName, ref T value) where T : struct {
                WriteStruct(paramName, ref value, true);
            }
            /// <summary>
            /// A root context prefixes the UTC time as hours, minutes, seconds and hundredths. A
            /// context with a parent first forces out the parent's title and then prints only the
            /// message, without a timestamp; UtcNow is still passed, but '{1}' ignores it. A direct
            /// call, as in WmReflect, replaces the Title text, and setting the flag keeps
            /// EnsureTitleWritten from printing Title afterwards.
            /// </summary>
            public void WriteTitle(string message) {
                var prefix = "{0:HH:mm:ss.ff} {1}";
                if (ParentContext != null) {
                    ParentContext.EnsureTitleWritten();
                    prefix = "{1}";
                }
                Debug.WriteLine(prefix, DateTime.UtcNow, message);
                _TitleWritten = true;
            }
            /// <summary>
            /// Header text built from the subclass's own fields. It is read only when the title is
            /// first needed.
            /// </summary>
            protected abstract String Title {
                get;
            }
            /// <summary>
            /// WriteNotificationContext uses the parent-only constructor, so every notification
            /// context has IncludeResult false.
            /// </summary>
            protected WriteContext() { }
            protected WriteContext(WriteContext parentContext) {
                ParentContext = parentContext;
            }
            protected WriteContext(bool includeResult) {
                IncludeResult = includeResult;
            }
            protected WriteContext(WriteContext parentContext, bool includeResult) : this(parentContext) {
                IncludeResult = includeResult;
            }
            /// <summary>
            /// Set by WriteTitle and never reset, so a context prints one title in its life. A new
            /// context is built for each message.
            /// </summary>
            private bool _TitleWritten;

            public bool IncludeResult { get; private set; }
            /// <summary>
            /// Non-null for reflected inner messages and for notification contexts. Its title is
            /// forced out before this context's own title.
            /// </summary>
            public WindowsMessageDecoder.WriteContext ParentContext { get; private set; }

            /// <summary>
            /// Narrows a long to T's underlying integer type with an ordinary cast, then boxes and
            /// unboxes it, which the runtime allows between an enum and its underlying type.
            /// Narrowing drops high bits: 0x1FFFF becomes 0xFFFF for a UInt16 enum and -1 for an
            /// Int16 enum. SByte-based enums fall to the else branch and throw
            /// NotSupportedException.
            /// </summary>
            private static T CastEnum<T>(long value) where T : struct, IConvertible {
                var type = Enum.GetUnderlyingType(typeof(T));
                T ret;
                if (type == typeof(byte)) {
                    ret = (T)(object)(byte)value;
                }
                else if (type == typeof(Int16)) {
                    ret = (T)(object)(Int16)value;
                }
                else if (type == typeof(UInt16)) {
                    ret = (T)(object)(UInt16)value;
                }
                else if (type == typeof(Int32)) {
                    ret = (T)(object)(Int32)value;
                }
                else if (type == typeof(UInt32)) {
                    ret = (T)(object)(UInt32)value;
                }
                else if (type == typeof(Int64)) {
                    ret = (T)(object)(Int64)value;
                }
                else if (type == typeof(UInt64)) {
                    ret = (T)(object)(UInt64)value;
                }
                else {
                    throw new NotSupportedException();
                }
                return ret;
            }
        }

        /// <summary>
        /// Holds one message's hWnd, Msg, WParam, LParam and Result. It exposes them to handlers as
        /// ints, unsigned longs, words, points, enums and marshalled structs. MsgType, when set,
        /// narrows MsgText to one enum's names.
        /// </summary>
        class WriteMessageContext : WriteContext {
            /// <summary>
            /// These constructors copy raw values. The ref Message form reads the WinForms Message
            /// once and keeps no reference to it.
            /// </summary>
            public WriteMessageContext(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, IntPtr result) : this(hWnd, msg, wParam, lParam, result, false) {
            }
            public WriteMessageContext(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, IntPtr result, bool includeResult) : base(includeResult) {
                HWnd = hWnd;
                Msg = msg;
                WParam = wParam;
                LParam = lParam;
                Result = result;
            }
            /// <summary>
            /// Used for reflected messages: the parent is the outer context, so this context's
            /// title prints after the parent's and without a timestamp.
            /// </summary>
            public WriteMessageContext(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, IntPtr result, bool includeResult, WriteContext parentContext) : base(parentContext, includeResult) {
                HWnd = hWnd;
                Msg = msg;
                WParam = wParam;
                LParam = lParam;
                Result = result;
            }
            public WriteMessageContext(ref Message m, bool includeResult) : this(m.HWnd, m.Msg, m.WParam, m.LParam, m.Result, includeResult) {
            }
            public T LParamAsEnum<T>() where T : struct, IConvertible {
                return this.AsEnum<T>(LParam);
            }
            public T LParamAsStruct<T>() {
                return this.AsStruct<T>(LParam);
            }
            /// <summary>
            /// The word-based enum accessors take a 16-bit half and widen it before the cast. An
            /// Int16-based enum therefore reads 0xFFFF as -1, while a wider enum reads it as 65535.
            /// </summary>
            public T LParamHIWORDAsEnum<T>() where T : struct, IConvertible {
                return this.HIWORDAsEnum<T>(LParam);
            }
            public T LParamLOWORDAsEnum<T>() where T : struct, IConvertible {
                return this.LOWORDAsEnum<T>(LParam);
            }
            public T ResultAsEnum<T>() where T : struct, IConvertible {
                return this.AsEnum<T>(Result);
            }
            public T WParamAsEnum<T>() where T : struct, IConvertible {
                return this.AsEnum<T>(WParam);
            }
            public T WParamAsStruct<T>() {
                return this.AsStruct<T>(WParam);
            }
            public T WParamHIWORDAsEnum<T>() where T : struct, IConvertible {
                return this.HIWORDAsEnum<T>(WParam);
            }
            public T WParamLOWORDAsEnum<T>() where T : struct, IConvertible {
                return this.LOWORDAsEnum<T>(WParam);
            }

            public IntPtr HWnd { get; private set; }
            public ulong HWndAsULong {
                get { return AsUInt64(HWnd); }
            }
            public IntPtr LParam { get; private set; }
            public Int32 LParamAsInt32 {
                get { return AsInt32(LParam); }
            }
            /// <summary>
            /// Point taken from LParam through Win32.GET_POINT_LPARAM. The move, mouse and hover
            /// handlers dump it.
            /// </summary>
            public Point LParamAsPoint {
                get { return AsPoint(LParam); }
            }
            public UInt64 LParamAsULong {
                get { return AsUInt64(LParam); }
            }
            public UInt16 LParamHIWORD {
                get { return HIWORD(LParam); }
            }
            public UInt16 LParamLOWORD {
                get { return LOWORD(LParam); }
            }
            public Int32 Msg { get; private set; }
            /// <summary>
            /// Name of Msg for the title. An unknown value shows as bare lowercase hex, e.g.
            /// 'c123', because GetMessageEnumName's fallback adds no '0x'.
            /// </summary>
            public String MsgText {
                get { return WindowsMessageDecoder.GetMessageEnumName(MsgType, Msg); }
            }
            public Type MsgType { get; set; }
            public IntPtr Result { get; private set; }
            public UInt64 ResultAsULong {
                get { return (UInt64)Result.ToInt64(); }
            }
            /// <summary>
            /// Header line with handles and parameters printed as hex through the unsigned
            /// accessors, e.g. 'hWnd: 0x1A2B, Msg: &lt;name&gt;, WParam: 0x0, LParam: 0x1F4'. The
            /// Result field is appended only when IncludeResult is set.
            /// </summary>
            protected override String Title {
                get {
                    return
                        (IncludeResult) ?
                            string.Format("hWnd: 0x{0:X}, Msg: {1}, WParam: 0x{2:X}, LParam: 0x{3:X}, Result: 0x{4:X}", HWndAsULong, MsgText, WParamAsULong, LParamAsULong, ResultAsULong) :
                            string.Format("hWnd: 0x{0:X}, Msg: {1}, WParam: 0x{2:X}, LParam: 0x{3:X}", HWndAsULong, MsgText, WParamAsULong, LParamAsULong);
                }
            }
            public IntPtr WParam { get; private set; }
            public Int32 WParamAsInt32 {
                get { return Win32.IntPtrToInt32(WParam); }
            }
            public UInt64 WParamAsULong {
                get { return (UInt64)WParam.ToInt64(); }
            }
            public UInt16 WParamHIWORD {
                get { return Win32.HIWORD(WParam); }
            }
            public UInt16 WParamLOWORD {
                get { return Win32.LOWORD(WParam); }
            }
        }

        /// <summary>
        /// Context for the NMHDR-headed payload of a notify message. Its parent is the message
        /// context, so its title prints after the message title, one level deeper once WmNotify has
        /// indented. The header is copied from LParam once, in the constructor; Code, HWndFrom and
        /// IdFrom all read that copy.
        /// </summary>
        class WriteNotificationContext : WriteContext {
            private NMHDR _Header;
            public WriteNotificationContext(WriteMessageContext context) : base(context) {
                MessageContext = context;
                _Header = context.LParamAsStruct<NMHDR>();
            }
            public Int32 Code {
                get { return _Header.code; }
            }
            public String CodeText {
                get { return WindowsMessageDecoder.GetNotificationEnumName(CodeType, Code); }
            }
            /// <summary>
            /// Set by each notification handler before it writes. It chooses which enum's table
            /// names Code in the title.
            /// </summary>
            public Type CodeType { get; set; }
            public IntPtr HWndFrom {
                get { return _Header.hwndFrom; }
            }
            public UInt64 HWndFromAsUlong {
                get { return AsUInt64(HWndFrom); }
            }
            public IntPtr IdFrom {
                get { return _Header.idFrom; }
            }
            public IntPtr LParam {
                get { return MessageContext.LParam; }
            }
            public WriteMessageContext MessageContext { get; private set; }
            /// <summary>
            /// For example, 'hWndFrom: 0x2C, IdFrom: 0x3E9, Code: &lt;name&gt;'. IdFrom goes
            /// through AsUInt64, so it prints in hex like the handle.
            /// </summary>
            protected override string Title {
                get {
                    return string.Format("hWndFrom: 0x{0:X}, IdFrom: 0x{1:X}, Code: {2}", HWndFromAsUlong, AsUInt64(IdFrom), CodeText);
                }
            }
            public T LParamAsStruct<T>() {
                return MessageContext.LParamAsStruct<T>();
            }
        }

        /// <summary>
        /// Writers for the messages named by the WM enum. Only cases with a handler set flag. Empty
        /// cases and unlisted values return false, so the chain keeps looking and may end with just
        /// the title. Most handlers wrap their output in Indent and Unindent; the mouse-button
        /// handlers write the point without either.
        /// </summary>
        static class CommonWindowsMessages {

            /// <summary>
            /// Claims any Msg that has bit 0x2000 set, whatever its other bits, and hands it to
            /// WmReflect. WmReflect prints a WM_REFLECT title and decodes the value again with that
            /// bit cleared.
            /// </summary>
            internal static bool TryWriteCommonWindowsBitmaskMessage(WriteMessageContext context) {
                bool flag = false;

                if ((context.Msg & 0x2000) != 0) {
                    WmReflect(context);
                    flag = true;
                }
                return flag;
            }

            /// <summary>
            /// Casting to WM only relabels Msg. A value that matches no case reaches the default
            /// branch and returns false.
            /// </summary>
            internal static bool TryWriteCommonWindowsMessage(WriteMessageContext context) {
                bool flag = false;
                switch ((WM)context.Msg) {
                    case WM.WM_NULL:
                        break;
                    case WM.WM_CREATE:
                        break;
                    case WM.WM_DESTROY:
                        break;
                    case WM.WM_MOVE:
                        WmMove(context);
                        flag = true;
                        break;
                    case WM.WM_SIZE:
                        WmSize(context);
                        flag = true;
                        break;
                    case WM.WM_SIZING:
                        WmSizing(context);
                        flag = true;
                        break;
                    case WM.WM_ACTIVATE:
                        break;
                    case WM.WM_SETFOCUS:
                        break;
                    case WM.WM_KILLFOCUS:
                        break;
                    case WM.WM_ENABLE:
                        break;
                    case WM.WM_SETREDRAW:
                        WmSetRedraw(context);
                        flag = true;
                        break;
                    case WM.WM_SETTEXT:
                        break;
                    case WM.WM_GETTEXT:
                        break;
                    case WM.WM_GETTEXTLENGTH:
                        break;
                    case WM.WM_PAINT:
                        break;
                    case WM.WM_CLOSE:
                        break;
                    case WM.WM_QUIT:
                        break;
                    case WM.WM_ERASEBKGND:
                        break;
                    case WM.WM_SYSCOLORCHANGE:
                        break;
                    case WM.WM_SETTINGCHANGE:
                        break;
                    case WM.WM_DEVMODECHANGE:
                        break;
                    case WM.WM_ACTIVATEAPP:
                        break;
                    case WM.WM_FONTCHANGE:
                        break;
                    case WM.WM_TIMECHANGE:
                        break;
                    case WM.WM_CANCELMODE:
                        break;
                    case WM.WM_SETCURSOR:
                        WmSetCursor(context);
                        flag = true;
                        break;
                    case WM.WM_MOUSEACTIVATE:
                        WmMouseActivate(context);
                        flag = true;
                        break;
                    case WM.WM_CHILDACTIVATE:
                        break;
                    case WM.WM_QUEUESYNC:
                        break;
                    case WM.WM_GETMINMAXINFO:
                        break;
                    case WM.WM_PAINTICON:
                        break;
                    case WM.WM_ICONERASEBKGND:
                        break;
                    case WM.WM_NEXTDLGCTL:
                        break;
                    case WM.WM_SPOOLERSTATUS:
                        break;
                    case WM.WM_DRAWITEM:
                        WmDrawItem(context);
                        flag = true;
                        break;
                    case WM.WM_MEASUREITEM:
                        WmMeasureItem(context);
                        flag = true;
                        break;
                    case WM.WM_DELETEITEM:
                        WmDeleteItem(context);
                        flag = true;
                        break;
                    case WM.WM_VKEYTOITEM:
                        WmVKeyToItem(context);
                        flag = true;
                        break;
                    case WM.WM_CHARTOITEM:
                        WmCharToItem(context);
                        flag = true;
                        break;
                    case WM.WM_SETFONT:
                        WmSetFont(context);
                        flag = true;
                        break;
                    case WM.WM_GETFONT:
                        break;
                    case WM.WM_SETHOTKEY:
                        break;
                    case WM.WM_GETHOTKEY:
                        break;
                    case WM.WM_QUERYDRAGICON:
                        break;
                    case WM.WM_COMPAREITEM:
                        WmCompareItem(context);
                        flag = true;
                        break;
                    case WM.WM_COMPACTING:
                        break;
                    case WM.WM_WINDOWPOSCHANGING:
                        WmWindowPosChanging(context);
                        flag = true;
                        break;
                    case WM.WM_WINDOWPOSCHANGED:
                        WmWindowPosChanged(context);
                        flag = true;
                        break;
                    case WM.WM_COPYDATA:
                        break;
                    case WM.WM_CANCELJOURNAL:
                        break;
                    case WM.WM_NOTIFY:
                        WmNotify(context);
                        flag = true;
                        break;
                    case WM.WM_INPUTLANGCHANGE:
                        break;
                    case WM.WM_INPUTLANGCHANGEREQUEST:
                        break;
                    case WM.WM_TCARD:
                        break;
                    case WM.WM_HELP:
                        break;
                    case WM.WM_USERCHANGED:
                        break;
                    case WM.WM_NOTIFYFORMAT:
                        WmNotifyFormat(context);
                        flag = true;
                        break;
                    case WM.WM_CONTEXTMENU:
                        break;
                    case WM.WM_STYLECHANGING:
                        WmStyleChanging(context);
                        flag = true;
                        break;
                    case WM.WM_STYLECHANGED:
                        WmStyleChanged(context);
                        flag = true;
                        break;
                    case WM.WM_DISPLAYCHANGE:
                        break;
                    case WM.WM_GETICON:
                        break;
                    case WM.WM_SETICON:
                        break;
                    case WM.WM_NCCREATE:
                        break;
                    case WM.WM_NCDESTROY:
                        break;
                    case WM.WM_NCCALCSIZE:
                        WmNcCalcSize(context);
                        flag = true;
                        break;
                    case WM.WM_NCHITTEST:
                        WmNcHitTest(context);
                        flag = true;
                        break;
                    case WM.WM_NCPAINT:
                        break;
                    case WM.WM_NCACTIVATE:
                        break;
                    case WM.WM_GETDLGCODE:
                        break;
                    case WM.WM_NCMOUSEMOVE:
                        WmNcMouseMove(context);
                        flag = true;
                        break;
                    case WM.WM_NCLBUTTONDOWN:
                        WmNcLButtonDown(context);
                        flag = true;
                        break;
                    case WM.WM_NCLBUTTONUP:
                        WmNcLButtonUp(context);
                        flag = true;
                        break;
                    case WM.WM_NCLBUTTONDBLCLK:
                        WmNcLButtonDblClk(context);
                        flag = true;
                        break;
                    case WM.WM_NCRBUTTONDOWN:
                        WmNcRButtonDown(context);
                        flag = true;
                        break;
                    case WM.WM_NCRBUTTONUP:
                        WmNcRButtonUp(context);
                        flag = true;
                        break;
                    case WM.WM_NCRBUTTONDBLCLK:
                        WmNcRButtonDblClk(context);
                        flag = true;
                        break;
                    case WM.WM_NCMBUTTONDOWN:
                        WmNcMButtonDown(context);
                        flag = true;
                        break;
                    case WM.WM_NCMBUTTONUP:
                        WmNcMButtonUp(context);
                        flag = true;
                        break;
                    case WM.WM_NCMBUTTONDBLCLK:
                        WmNcMButtonDblClk(context);
                        flag = true;
                        break;
                    case WM.WM_NCXBUTTONDOWN:
                        WmNcXButtonDown(context);
                        flag = true;
                        break;
                    case WM.WM_NCXBUTTONUP:
                        WmNcXButtonUp(context);
                        flag = true;
                        break;
                    case WM.WM_NCXBUTTONDBLCLK:
                        WmNcXButtonDblClk(context);
                        flag = true;
                        break;
                    case WM.WM_INPUT_DEVICE_CHANGE:
                        break;
                    case WM.WM_INPUT:
                        break;
                    case WM.WM_KEYDOWN:
                        break;
                    case WM.WM_KEYUP:
                        break;
                    case WM.WM_CHAR:
                        break;
                    case WM.WM_DEADCHAR:
                        break;
                    case WM.WM_SYSKEYDOWN:
                        break;
                    case WM.WM_SYSKEYUP:
                        break;
                    case WM.WM_SYSCHAR:
                        break;
                    case WM.WM_SYSDEADCHAR:
                        break;
                    case WM.WM_KEYLAST:
                        break;
                    case WM.WM_IME_STARTCOMPOSITION:
                        break;
                    case WM.WM_IME_ENDCOMPOSITION:
                        break;
                    case WM.WM_IME_COMPOSITION:
                        break;
                    case WM.WM_INITDIALOG:
                        break;
                    case WM.WM_COMMAND:
                        WmCommand(context);
                        flag = true;
                        break;
                    case WM.WM_SYSCOMMAND:
                        break;
                    case WM.WM_TIMER:
                        break;
                    case WM.WM_HSCROLL:
                        WmHScroll(context);
                        flag = true;
                        break;
                    case WM.WM_VSCROLL:
                        WmVScroll(context);
                        flag = true;
                        break;
                    case WM.WM_INITMENU:
                        break;
                    case WM.WM_INITMENUPOPUP:
                        break;
                    case WM.WM_SYSTIMER:
                        break;
                    case WM.WM_GESTURE:
                        break;
                    case WM.WM_GESTURENOTIFY:
                        break;
                    case WM.WM_MENUSELECT:
                        break;
                    case WM.WM_MENUCHAR:
                        break;
                    case WM.WM_ENTERIDLE:
                        break;
                    case WM.WM_CHANGEUISTATE:
                        break;
                    case WM.WM_UPDATEUISTATE:
                        break;
                    case WM.WM_QUERYUISTATE:
                        break;
                    case WM.WM_MOUSEMOVE:
                        WmMouseMove(context);
                        flag = true;
                        break;
                    case WM.WM_LBUTTONDOWN:
                        WmLButtonDown(context);
                        flag = true;
                        break;
                    case WM.WM_LBUTTONUP:
                        WmLButtonUp(context);
                        flag = true;
                        break;
                    case WM.WM_LBUTTONDBLCLK:
                        WmLButtonDblClk(context);
                        flag = true;
                        break;
                    case WM.WM_RBUTTONDOWN:
                        WmRButtonDown(context);
                        flag = true;
                        break;
                    case WM.WM_RBUTTONUP:
                        WmRButtonUp(context);
                        flag = true;
                        break;
                    case WM.WM_RBUTTONDBLCLK:
                        WmRButtonDblClk(context);
                        flag = true;
                        break;
                    case WM.WM_MBUTTONDOWN:
                        WmMButtonDown(context);
                        flag = true;
                        break;
                    case WM.WM_MBUTTONUP:
                        WmMButtonUp(context);
                        flag = true;
                        break;
                    case WM.WM_MBUTTONDBLCLK:
                        WmMButtonDblClk(context);
                        flag = true;
                        break;
                    case WM.WM_MOUSEWHEEL:
                        WmMouseWheel(context);
                        flag = true;
                        break;
                    case WM.WM_XBUTTONDOWN:
                        WmXButtonDown(context);
                        flag = true;
                        break;
                    case WM.WM_XBUTTONUP:
                        WmXButtonUp(context);
                        flag = true;
                        break;
                    case WM.WM_XBUTTONDBLCLK:
                        WmXButtonDblClk(context);
                        flag = true;
                        break;
                    case WM.WM_PARENTNOTIFY:
                        WmParentNotify(context);
                        flag = true;
                        break;
                    case WM.WM_ENTERMENULOOP:
                        break;
                    case WM.WM_EXITMENULOOP:
                        break;
                    case WM.WM_NEXTMENU:
                        break;
                    case WM.WM_CAPTURECHANGED:
                        break;
                    case WM.WM_MOVING:
                        break;
                    case WM.WM_POWERBROADCAST:
                        break;
                    case WM.WM_DEVICECHANGE:
                        break;
                    case WM.WM_MDICREATE:
                        break;
                    case WM.WM_MDIDESTROY:
                        break;
                    case WM.WM_MDIACTIVATE:
                        break;
                    case WM.WM_MDIRESTORE:
                        break;
                    case WM.WM_MDINEXT:
                        break;
                    case WM.WM_MDIMAXIMIZE:
                        break;
                    case WM.WM_MDITILE:
                        break;
                    case WM.WM_MDICASCADE:
                        break;
                    case WM.WM_MDIICONARRANGE:
                        break;
                    case WM.WM_MDIGETACTIVE:
                        break;
                    case WM.WM_MDISETMENU:
                        break;
                    case WM.WM_ENTERSIZEMOVE:
                        break;
                    case WM.WM_EXITSIZEMOVE:
                        break;
                    case WM.WM_DROPFILES:
                        break;
                    case WM.WM_MDIREFRESHMENU:
                        break;
                    case WM.WM_TOUCH:
                        break;
                    case WM.WM_IME_SETCONTEXT:
                        break;
                    case WM.WM_IME_NOTIFY:
                        WmImeNotify(context);
                        flag = true;
                        break;
                    case WM.WM_IME_CONTROL:
                        break;
                    case WM.WM_IME_COMPOSITIONFULL:
                        break;
                    case WM.WM_IME_SELECT:
                        break;
                    case WM.WM_IME_CHAR:
                        break;
                    case WM.WM_IME_REQUEST:
                        break;
                    case WM.WM_IME_KEYDOWN:
                        break;
                    case WM.WM_IME_KEYUP:
                        break;
                    case WM.WM_NCMOUSEHOVER:
                        break;
                    case WM.WM_NCMOUSELEAVE:
                        break;
                    case WM.WM_MOUSELEAVE:
                        break;
                    case WM.WM_WTSSESSION_CHANGE:
                        break;
                    case WM.WM_TABLET_FIRST:
                        break;
                    case WM.WM_TABLET_LAST:
                        break;
                    case WM.WM_CUT:
                        break;
                    case WM.WM_COPY:
                        break;
                    case WM.WM_PASTE:
                        break;
                    case WM.WM_CLEAR:
                        break;
                    case WM.WM_UNDO:
                        break;
                    case WM.WM_RENDERFORMAT:
                        break;
                    case WM.WM_RENDERALLFORMATS:
                        break;
                    case WM.WM_DESTROYCLIPBOARD:
                        break;
                    case WM.WM_DRAWCLIPBOARD:
                        break;
                    case WM.WM_PAINTCLIPBOARD:
                        break;
                    case WM.WM_VSCROLLCLIPBOARD:
                        break;
                    case WM.WM_SIZECLIPBOARD:
                        break;
                    case WM.WM_ASKCBFORMATNAME:
                        break;
                    case WM.WM_CHANGECBCHAIN:
                        break;
                    case WM.WM_HSCROLLCLIPBOARD:
                        break;
                    case WM.WM_QUERYNEWPALETTE:
                        break;
                    case WM.WM_PALETTEISCHANGING:
                        break;
                    case WM.WM_PALETTECHANGED:
                        break;
                    case WM.WM_HOTKEY:
                        break;
                    case WM.WM_PRINT:
                        break;
                    case WM.WM_PRINTCLIENT:
                        break;
                    case WM.WM_APPCOMMAND:
                        break;
                    case WM.WM_THEMECHANGED:
                        break;
                    case WM.WM_CLIPBOARDUPDATE:
                        break;
                    case WM.WM_DWMCOMPOSITIONCHANGED:
                        break;
                    case WM.WM_DWMNCRENDERINGCHANGED:
                        break;
                    case WM.WM_DWMCOLORIZATIONCOLORCHANGED:
                        break;
                    case WM.WM_DWMWINDOWMAXIMIZEDCHANGE:
                        break;
                    case WM.WM_DWMSENDICONICTHUMBNAIL:
                        break;
                    case WM.WM_DWMSENDICONICLIVEPREVIEWBITMAP:
                        break;
                    case WM.WM_GETTITLEBARINFOEX:
                        break;
                    case WM.WM_HANDHELDFIRST:
                        break;
                    case WM.WM_HANDHELDLAST:
                        break;
                    case WM.WM_AFXFIRST:
                        break;
                    case WM.WM_AFXLAST:
                        break;
                    case WM.WM_PENWINFIRST:
                        break;
                    case WM.WM_PENWINLAST:
                        break;
                    case WM.WM_USER:
                        break;
                    case WM.WM_APP:
                        break;
                    case WM.WM_CTLCOLORMSGBOX:
                        WmCtlColorMsgBox(context);
                        flag = true;
                        break;
                    case WM.WM_CTLCOLOREDIT:
                        WmCtlColorEdit(context);
                        flag = true;
                        break;
                    case WM.WM_CTLCOLORLISTBOX:
                        WmCtlColorListBox(context);
                        flag = true;
                        break;
                    case WM.WM_CTLCOLORBTN:
                        WmCtlColorBtn(context);
                        flag = true;
                        break;
                    case WM.WM_CTLCOLORDLG:
                        WmCtlColorDlg(context);
                        flag = true;
                        break;
                    case WM.WM_CTLCOLORSCROLLBAR:
                        WmCtlColorScrollBar(context);
                        flag = true;
                        break;
                    case WM.WM_CTLCOLORSTATIC:
                        WmCtlColorStatic(context);
                        flag = true;
                        break;
                    case WM.WM_MOUSEHOVER:
                        WmMouseHover(context);
                        flag = true;
                        break;
                    default:
                        break;
                }
                return flag;
            }

            /// <summary>
            /// Prints WParam's low word as a WinForms Keys value, the high word as a decimal
            /// position, and LParam as a hex handle. Keys is a 32-bit enum, so the 16-bit word
            /// widens without change.
            /// </summary>
            internal static void WmCharToItem(WriteMessageContext context) {
                context.Indent();

                context.WriteLine("VKey: {0}, Position: {1}, HWND: 0x{2:X}", context.WParamLOWORDAsEnum<Keys>(), context.WParamHIWORD, context.LParamAsULong);

                context.Unindent();
            }

            /// <summary>
            /// Classifies by WParam's high word: 0 prints 'Menu Identifier: n' and 1 prints
            /// 'Accelerator Identifier: n'. Any other value is treated as a control notification
            /// code and named from every notification enum. For high word 5 and low word 0x64 the
            /// line reads 'Notification: &lt;names or 5&gt;, Control Identifier: 0x64, Handle:
            /// 0x...'.
            /// </summary>
            public static void WmCommand(WriteMessageContext context) {
                var hiWParam = context.WParamHIWORD;
                var loWParam = context.WParamLOWORD;
                String text;
                switch (hiWParam) {
                    case 0:
                        text = string.Format("{0} Identifier: {1}", "Menu", loWParam);
                        break;
                    case 1:
                        text = string.Format("{0} Identifier: {1}", "Accelerator", loWParam);
                        break;
                    default:
                        text = string.Format(
                            "Notification: {1}, {0} Identifier: 0x{2:X}, Handle: 0x{3:X}",
                            "Control",
                            GetNotificationEnumName(null, hiWParam),
                            loWParam,
                            context.LParamAsInt32);
                        // Building the text before Indent changes nothing: no output appears until
                        // Indent prints the title.
                        break;
                }
                context.Indent();

                context.WriteLine(text);

                context.Unindent();
            }

            /// <summary>
            /// Prints the control id from WParam, then the COMPAREITEMSTRUCT that LParam addresses,
            /// dumped by reflection on the same line, e.g. 'Control Id: 7, LParam:
            /// COMPAREITEMSTRUCT=[field: value, ...]'.
            /// </summary>
            internal static void WmCompareItem(WriteMessageContext context) {
                context.Indent();

                context.Write("Control Id: {0}, ", context.WParamAsULong);
                var lpCompareItemStruct = context.LParamAsStruct<COMPAREITEMSTRUCT>();
                context.WriteLineStruct("LParam", ref lpCompareItemStruct);

                context.Unindent();
            }

            /// <summary>
            /// The CtlColor writers share one pattern: WParam as the device-context handle and
            /// LParam as the control handle, both in hex. Only the label text differs.
            /// </summary>
            internal static void WmCtlColorBtn(WriteMessageContext context) {
                context.Indent();

                context.WriteLine("Before Draw - Button - HDC: 0x{0:X}, HWND: 0x{1:X}", context.WParamAsULong, context.LParamAsULong);

                context.Unindent();
            }

            internal static void WmCtlColorDlg(WriteMessageContext context) {
                context.Indent();

                context.WriteLine("Before Draw - Dialog Box - HDC: 0x{0:X}, HWND: 0x{1:X}", context.WParamAsULong, context.LParamAsULong);

                context.Unindent();
            }

            internal static void WmCtlColorEdit(WriteMessageContext context) {
                context.Indent();

                context.WriteLine("Before Draw - Edit Control - HDC: 0x{0:X}, HWND: 0x{1:X}", context.WParamAsULong, context.LParamAsULong);

                context.Unindent();
            }

            internal static void WmCtlColorListBox(WriteMessageContext context) {
                context.Indent();

                context.WriteLine("Before Draw - List Box - HDC: 0x{0:X}, HWND: 0x{1:X}", context.WParamAsULong, context.LParamAsULong);

                context.Unindent();
            }

            internal static void WmCtlColorMsgBox(WriteMessageContext context) {
                context.Indent();

                context.WriteLine("Before Draw - Message Box - HDC: 0x{0:X}, HWND: 0x{1:X}", context.WParamAsULong, context.LParamAsULong);

                context.Unindent();
            }

            internal static void WmCtlColorScrollBar(WriteMessageContext context) {
                context.Indent();

                context.WriteLine("Before Draw - Scroll Bar - HDC: 0x{0:X}, HWND: 0x{1:X}", context.WParamAsULong, context.LParamAsULong);

                context.Unindent();
            }

            internal static void WmCtlColorStatic(WriteMessageContext context) {
                context.Indent();

                context.WriteLine("Before Draw - Static Control - HDC: 0x{0:X}, HWND: 0x{1:X}", context.WParamAsULong, context.LParamAsULong);

                context.Unindent();
            }

            /// <summary>
            /// Same layout as WmCompareItem, with LParam read as a DELETEITEMSTRUCT.
            /// </summary>
            internal static void WmDeleteItem(WriteMessageContext context) {
                context.Indent();

                context.Write("Control Id: {0}, ", context.WParamAsULong);
                var lpDeleteItemStruct = context.LParamAsStruct<DELETEITEMSTRUCT>();
                context.WriteLineStruct("LParam", ref lpDeleteItemStruct);

                context.Unindent();
            }

            /// <summary>
            /// Same layout as WmCompareItem, with LParam read as a DRAWITEMSTRUCT.
            /// </summary>
            internal static void WmDrawItem(WriteMessageContext context) {
                context.Indent();

                context.Write("Control Id: {0}, ", context.WParamAsULong);
                var lpDrawItemStruct = context.LParamAsStruct<DRAWITEMSTRUCT>();
                context.WriteLineStruct("LParam", ref lpDrawItemStruct);

                context.Unindent();
            }

            /// <summary>
            /// Reads the scroll command from WParam's low word. Only the two thumb commands print
            /// the high word as a position, e.g. high word 40 gives 'Command: SB_THUMBTRACK,
            /// Position: 40, HWND: 0x...'. Other commands print the command and the LParam handle.
            /// </summary>
            internal static void WmHScroll(WriteMessageContext context) {
                context.Indent();

                var code = context.WParamLOWORDAsEnum<SBCommand>();
                switch (code) {
                    case SBCommand.SB_THUMBPOSITION:
                    case SBCommand.SB_THUMBTRACK:
                        context.WriteLine("Command: {0}, Position: {1}, HWND: 0x{2:X}", code, context.WParamHIWORD, context.LParamAsULong);
                        break;
                    default:
                        context.WriteLine("Command: {0}, HWND: 0x{1:X}", code, context.LParamAsULong);
                        break;
                }

                context.Unindent();
            }

            /// <summary>
            /// WParam is printed as an IMN value. A value with no member prints as its number,
            /// because that is how enum ToString treats undefined values.
            /// </summary>
            private static void WmImeNotify(WriteMessageContext context) {
                context.Indent();

                context.WriteLine("Command: {0}", context.WParamAsEnum<IMN>());

                context.Unindent();
            }

            /// <summary>
            /// The mouse-button writers print only the LParam point, through WriteStruct, with no
            /// Indent and no line end. Write prints the title first. The Indent and Unindent that
            /// follow in TryWriteMessage add nothing, because the title is already out.
            /// </summary>
            private static void WmLButtonDblClk(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmLButtonDown(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmLButtonUp(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmMButtonDblClk(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmMButtonDown(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmMButtonUp(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            /// <summary>
            /// Unlike the other item writers, prints the id through WParamAsInt32, in signed
            /// decimal, under the label 'CtlID', then the MEASUREITEMSTRUCT that LParam addresses.
            /// </summary>
            internal static void WmMeasureItem(WriteMessageContext context) {
                context.Indent();

                context.Write("CtlID: {0}, ", context.WParamAsInt32);
                var lpMeasureItemStruct = context.LParamAsStruct<MEASUREITEMSTRUCT>();
                context.WriteLineStruct("LParam", ref lpMeasureItemStruct);

                context.Unindent();
            }

            /// <summary>
            /// WParam is printed in hex from its Int32 form, so on a 64-bit process only the low 32
            /// bits appear. LParam's low and high words are printed as raw decimals.
            /// </summary>
            private static void WmMouseActivate(WriteMessageContext context) {
                context.Indent();

                context.WriteLine("HWND: 0x{0:X}, HitTest: {1}, MouseMessageId: {2}", context.WParamAsInt32, context.LParamLOWORD, context.LParamHIWORD);

                context.Unindent();
            }

            /// <summary>
            /// Indented line holding the point decoded from LParam, with the line ended.
            /// </summary>
            private static void WmMouseHover(WriteMessageContext context) {
                context.Indent();
                Point pt = context.LParamAsPoint;
                context.WriteLineStruct("LParam", ref pt);

                context.Unindent();
            }

            private static void WmMouseMove(WriteMessageContext context) {
                context.Indent();
                Point pt = context.LParamAsPoint;
                context.WriteLineStruct("LParam", ref pt);

                context.Unindent();
            }

            /// <summary>
            /// Delta is WParam's high word as a UInt16, so a negative delta prints unsigned: a high
            /// word of 0xFF88 shows as 65416, not -120.
            /// </summary>
            private static void WmMouseWheel(WriteMessageContext context) {
                context.Indent();

                context.Write("Delta: {0}, ", context.WParamHIWORD);
                Point pt = context.LParamAsPoint;
                context.WriteLineStruct("LParam", ref pt);

                context.Unindent();
            }

            /// <summary>
            /// LParam is decoded through GET_POINT_LPARAM, the same helper the mouse handlers use.
            /// </summary>
            private static void WmMove(WriteMessageContext context) {
                context.Indent();

                Point pt = context.LParamAsPoint;
                context.WriteLineStruct("LParam", ref pt);

                context.Unindent();
            }

            /// <summary>
            /// WParam decides which layout LParam points at: nonzero means an NCCALCSIZE_PARAMS
            /// block, zero a single RECT. Choosing the wrong one would read memory beyond what the
            /// message supplied, so the test on WParam has to stay.
            /// </summary>
            private static void WmNcCalcSize(WriteMessageContext context) {
                context.Indent();

                if (context.WParam != IntPtr.Zero) {
                    var lpncsp = context.LParamAsStruct<NCCALCSIZE_PARAMS>();
                    context.WriteLineStruct("LParam", ref lpncsp);
                }
                else {
                    var lprc = context.LParamAsStruct<RECT>();
                    context.WriteLineStruct("LParam", ref lprc);
                }

                context.Unindent();
            }

            /// <summary>
            /// Prints the point, then either ', Result: &lt;HT name&gt;' when IncludeResult is set,
            /// or WriteLine(""), which only ends the line that WriteStruct left open. The whole
            /// Result is cast to HT, so values outside the enum print as numbers.
            /// </summary>
            private static void WmNcHitTest(WriteMessageContext context) {
                context.Indent();
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
                if (context.IncludeResult) {
                    context.WriteLine(", Result: {0}", context.ResultAsEnum<HT>());
                }
                else {
                    context.WriteLine("");
                }
                context.Unindent();
            }

            /// <summary>
            /// The non-client button writers follow the WmLButtonDblClk pattern: the point only,
            /// with no indent and no line end.
            /// </summary>
            private static void WmNcLButtonDblClk(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmNcLButtonDown(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmNcLButtonUp(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmNcMButtonDblClk(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmNcMButtonDown(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmNcMButtonUp(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            /// <summary>
            /// Unlike the non-client button writers, this one indents and ends its line.
            /// </summary>
            private static void WmNcMouseMove(WriteMessageContext context) {
                context.Indent();
                Point pt = context.LParamAsPoint;
                context.WriteLineStruct("LParam", ref pt);

                context.Unindent();
            }

            private static void WmNcRButtonDblClk(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmNcRButtonDown(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmNcRButtonUp(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmNcXButtonDblClk(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmNcXButtonDown(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmNcXButtonUp(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            /// <summary>
            /// Builds the notification context first, which copies the header from LParam. Then it
            /// indents, so the message title prints before any notification title. The caller
            /// counts the message as decoded whether or not the code was recognized.
            /// </summary>
            public static void WmNotify(WriteMessageContext context) {
                var notificationContext = new WriteNotificationContext(context);

                context.Indent();

                bool written = WindowsMessageDecoder.TryWriteNotification(notificationContext);

                context.Unindent();
            }

            /// <summary>
            /// Casts LParam to NF and prints it after a literal 'NF_', so a member named X appears
            /// as 'NF_X'.
            /// </summary>
            private static void WmNotifyFormat(WriteMessageContext context) {
                context.Indent();
                context.WriteLine("NF_{0}", context.LParamAsEnum<NF>());

                context.Unindent();
            }

            /// <summary>
            /// Decodes the reported event as a separate message: WParam's low word becomes the
            /// inner Msg, and WParam is cleared. For low words 1 and 2, LParam itself is the inner
            /// window handle and the inner LParam is zeroed. Otherwise the handle comes from
            /// Win32.GetDlgItem with the high word, and LParam passes through, so a mouse-message
            /// low word still gets its point decoded.
            /// </summary>
            public static void WmParentNotify(WriteMessageContext context) {
                IntPtr hWnd;
                IntPtr lParam;
                var msgId = context.WParamLOWORD;
                switch (msgId) {
                    case 1:
                    case 2:
                        hWnd = context.LParam;
                        lParam = IntPtr.Zero;
                        break;
                    default:  
                        hWnd = Win32.GetDlgItem(context.HWnd, context.WParamHIWORD);
                        lParam = context.LParam;
                        break;
                }

                // The inner context has no parent, so it prints its own timestamped title, one
                // level deeper because of the Indent that follows. The outer message's Result and
                // IncludeResult are carried over.
                var subContext = new WriteMessageContext(hWnd, msgId, IntPtr.Zero, lParam, context.Result, context.IncludeResult);
                context.Indent();
                TryWriteMessage(subContext);
                context.Unindent();
            }

            private static void WmRButtonDblClk(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmRButtonDown(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmRButtonUp(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            /// <summary>
            /// Builds a WM_REFLECT title in place of Title, which would otherwise name the full Msg
            /// value. The inner context carries Msg with 0x2000 cleared and this context as its
            /// parent. For example, Msg 0x2005 is decoded again as 0x0005, one level deeper and
            /// without a timestamp.
            /// </summary>
            private static void WmReflect(WriteMessageContext context) {
                string title;
                if (!context.IncludeResult)
                {
                    title = string.Format("hWnd: 0x{0:X}, Msg: {1}, WParam: 0x{2:X}, LParam: 0x{3:X}", context.HWndAsULong, "WM_REFLECT", context.WParamAsULong, context.LParamAsULong);
                }
                else
                {
                    title = string.Format("hWnd: 0x{0:X}, Msg: {1}, WParam: 0x{2:X}, LParam: 0x{3:X}, Result: 0x{4:X}", context.HWndAsULong, "WM_REFLECT", context.WParamAsULong, context.LParamAsULong, context.ResultAsULong);
                }

                // Must run before Indent. Indent calls EnsureTitleWritten, which would otherwise
                // print the default title, and WriteTitle sets the flag that stops that.
                context.WriteTitle(title);

                var subContext = new WriteMessageContext(context.HWnd, context.Msg & ~0x2000, context.WParam, context.LParam, context.Result, context.IncludeResult, context);
                context.Indent();
                // The inner message runs the full writer chain, so it is decoded by its usual
                // handler. With the bit cleared, it cannot reach WmReflect again.
                TryWriteMessage(subContext);

                context.Unindent();
            }

            /// <summary>
            /// WParam is printed as a hex handle, LParam's low word as an HT name, and its high
            /// word as a decimal message id under MouseMsg.
            /// </summary>
            private static void WmSetCursor(WriteMessageContext context) {
                context.Indent();
                context.WriteLine(
                    "Cursor hWnd=0x{0:X}, HitTest={1}, MouseMsg={2}",
                    context.WParamAsULong, context.LParamLOWORDAsEnum<HT>(), context.LParamHIWORD);

                context.Unindent();
            }

            /// <summary>
            /// A nonzero LParam low word prints 'Redraw Immediately', and zero prints 'Redraw
            /// Normally'. A zero WParam prints the default-font text. Otherwise the handle is
            /// printed with IntPtr's default decimal formatting, not the hex used elsewhere.
            /// </summary>
            private static void WmSetFont(WriteMessageContext context) {
                context.Indent();

                var updateNoW = (context.LParamLOWORD != 0) ? "Immediately" : "Normally";
                if (context.WParam == IntPtr.Zero) {
                    context.WriteLine("Use System Default Font, Redraw {0}", updateNoW);
                }
                else {
                    context.WriteLine("hFont: {0}, Redraw {1}", context.WParam, updateNoW);
                }

                context.Unindent();
            }

            /// <summary>
            /// Any nonzero WParam counts as 'Can' and zero as 'Cannot'. The sentence is formatted
            /// here and passed to WriteLine(string).
            /// </summary>
            private static void WmSetRedraw(WriteMessageContext context) {

                context.Indent();

                context.WriteLine(
                    string.Format("RedrawState: {0} redraw content after change",
                    (context.WParam != IntPtr.Zero) ? "Can" : "Cannot"));

                context.Unindent();
            }

            private static void WmShowWindow(WriteMessageContext context) {

                context.Indent();

                context.WriteLine("Show: {0}, Status: {1}", context.WParam != IntPtr.Zero, context.LParamAsEnum<SWStatus>());

                context.Unindent();
            }

            /// <summary>
            /// Prints WParam as a WINDOW_SIZE name, then LParam's low word 'x' high word in
            /// decimal, e.g. low word 400 and high word 300 give '400x300'.
            /// </summary>
            private static void WmSize(WriteMessageContext context) {
                context.Indent();
                context.WriteLine("SizeType: {0}, {1}x{2}", context.WParamAsEnum<WINDOW_SIZE>(), context.LParamLOWORD, context.LParamHIWORD);

                context.Unindent();
            }

            /// <summary>
            /// Prints WParam as a WMSZ name, then the RECT that LParam addresses, on one line with
            /// no line end.
            /// </summary>
            private static void WmSizing(WriteMessageContext context) {
                context.Indent();

                context.Write("SizeType: {0}, ", context.WParamAsEnum<WMSZ>());

                var lpRect = context.LParamAsStruct<RECT>();
                context.WriteStruct("LParam", ref lpRect);

                context.Unindent();
            }

            /// <summary>
            /// Prints WParam as a GWL name and the STYLESTRUCT that LParam addresses, with no line
            /// end. WmStyleChanging reuses this output unchanged.
            /// </summary>
            private static void WmStyleChanged(WriteMessageContext context) {
                var type = context.WParamAsEnum<GWL>();
                context.Indent();
                context.Write("Type: {0}, ", type);

                var lpStyleStruct = context.LParamAsStruct<STYLESTRUCT>();
                context.WriteStruct("LParam", ref lpStyleStruct);

                context.Unindent();
            }

            private static void WmStyleChanging(WriteMessageContext context) {
                WmStyleChanged(context);
            }

            /// <summary>
            /// Like WmCharToItem, but the low word is named through VK instead of Keys.
            /// </summary>
            internal static void WmVKeyToItem(WriteMessageContext context) {
                context.Indent();

                context.WriteLine("VKey: {0}, Position: {1}, HWND: 0x{2:X}", context.WParamLOWORDAsEnum<VK>(), context.WParamHIWORD, context.LParamAsULong);

                context.Unindent();
            }

            /// <summary>
            /// Same logic as WmHScroll, applied to WM_VSCROLL.
            /// </summary>
            internal static void WmVScroll(WriteMessageContext context) {

                context.Indent();

                var code = context.WParamLOWORDAsEnum<SBCommand>();
                switch (code) {
                    case SBCommand.SB_THUMBPOSITION:
                    case SBCommand.SB_THUMBTRACK:
                        context.WriteLine("Command: {0}, Position: {1}, HWND: 0x{2:X}", code, context.WParamHIWORD, context.LParamAsULong);
                        break;
                    default:
                        context.WriteLine("Command: {0}, HWND: 0x{1:X}", code, context.LParamAsULong);
                        break;
                }

                context.Unindent();
            }

            /// <summary>
            /// Copies the WINDOWPOS that LParam addresses before indenting, then dumps it without a
            /// line end. WmWindowPosChanging reuses this.
            /// </summary>
            private static void WmWindowPosChanged(WriteMessageContext context) {
                var lpwPos = context.LParamAsStruct<WINDOWPOS>();

                context.Indent();

                context.WriteStruct("LParam", ref lpwPos);

                context.Unindent();
            }

            private static void WmWindowPosChanging(WriteMessageContext context) {
                WmWindowPosChanged(context);
            }

            private static void WmXButtonDblClk(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmXButtonDown(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }

            private static void WmXButtonUp(WriteMessageContext context) {
                Point pt = context.LParamAsPoint;
                context.WriteStruct("LParam", ref pt);
            }
        }

        /// <summary>
        /// Writers for TCM messages. Only TCM_ADJUSTRECT is decoded. The other listed cases keep
        /// flag false and print just the title.
        /// </summary>
        static class TabControlMessages {
            /// <summary>
            /// A nonzero WParam prints 'Get: DISPLAY, WINDOW' and zero prints 'Get: WINDOW,
            /// DISPLAY'. The RECT dump follows directly with no separator, e.g. 'Get: DISPLAY,
            /// WINDOWLParam: RECT=[...]', and no line end.
            /// </summary>
            private static void TcmAdjustRect(WriteMessageContext context) {
                string coordinate1, coordinate2;
                if (context.WParam != IntPtr.Zero) {
                    coordinate1 = "DISPLAY";
                    coordinate2 = "WINDOW";
                }
                else {
                    coordinate1 = "WINDOW";
                    coordinate2 = "DISPLAY";
                }
                context.Indent();
                context.Write("Get: {0}, {1}", coordinate1, coordinate2);
                var rect = context.LParamAsStruct<RECT>();
                context.WriteStruct("LParam", ref rect);

                context.Unindent();
            }

            /// <summary>
            /// Reached only when neither the reflected-bit writer nor the common writer returned
            /// true for this Msg.
            /// </summary>
            internal static bool TryWriteTabControlMessage(WriteMessageContext context) {
                bool flag = false;
                switch ((TCM)context.Msg) {
                    case TCM.TCM_ADJUSTRECT:
                        TcmAdjustRect(context);
                        flag = true;
                        break;
                    case TCM.TCM_GETIMAGELIST:
                        break;
                    case TCM.TCM_SETIMAGELIST:
                        break;
                    case TCM.TCM_GETITEMCOUNT:
                        break;
                    case TCM.TCM_GETITEM:
                        break;
                    case TCM.TCM_SETITEM:
                        break;
                    case TCM.TCM_INSERTITEM:
                        break;
                    case TCM.TCM_DELETEITEM:
                        break;
                    case TCM.TCM_DELETEALLITEMS:
                        break;
                    case TCM.TCM_GETITEMRECT:
                        break;
                    case TCM.TCM_GETCURSEL:
                        break;
                    case TCM.TCM_SETCURSEL:
                        break;
                    case TCM.TCM_HITTEST:
                        break;
                    case TCM.TCM_SETITEMEXTRA:
                        break;
                    case TCM.TCM_SETITEMSIZE:
                        break;
                    case TCM.TCM_REMOVEIMAGE:
                        break;
                    case TCM.TCM_SETPADDING:
                        break;
                    case TCM.TCM_GETROWCOUNT:
                        break;
                    case TCM.TCM_GETTOOLTIPS:
                        break;
                    case TCM.TCM_SETTOOLTIPS:
                        break;
                    case TCM.TCM_GETCURFOCUS:
                        break;
                    case TCM.TCM_SETCURFOCUS:
                        break;
                    case TCM.TCM_SETMINTABWIDTH:
                        break;
                    case TCM.TCM_DESELECTALL:
                        break;
                    case TCM.TCM_HIGHLIGHTITEM:
                        break;
                    case TCM.TCM_SETEXTENDEDSTYLE:
                        break;
                    case TCM.TCM_GETEXTENDEDSTYLE:
                        break;
                    case TCM.TCM_SETUNICODEFORMAT:
                        break;
                    case TCM.TCM_GETUNICODEFORMAT:
                        break;
                }
                return flag;
            }

        }

        /// <summary>
        /// Picks a delegate that turns a boxed enum member into int, choosing by the underlying
        /// type code. Type.GetTypeCode on an enum type reports its underlying integral code, so
        /// every integral enum is covered; any other type throws InvalidOperationException. Each
        /// converter throws ArgumentException if the boxed value is not IConvertible.
        /// </summary>
        static class EnumToInt32Converter {
            private static int ConvertByte(object value) {
                var convertible = value as IConvertible;
                if (convertible == null) {
                    throw new ArgumentException("Value must be of type IConvertible", "value");
                }
                return convertible.ToByte(null);
            }
            private static int ConvertInt16(object value) {
                var convertible = value as IConvertible;
                if (convertible == null) {
                    throw new ArgumentException("Value must be of type IConvertible", "value");
                }
                return convertible.ToInt16(null);
            }
            private static int ConvertInt32(object value) {
                var convertible = value as IConvertible;
                if (convertible == null) {
                    throw new ArgumentException("Value must be of type IConvertible", "value");
                }
                return convertible.ToInt32(null);
            }
            private static int ConvertInt64(object value) {
                var convertible = value as IConvertible;
                if (convertible == null) {
                    throw new ArgumentException("Value must be of type IConvertible", "value");
                }
                // The cast keeps the low 32 bits when unchecked: 0x100000002 becomes 2. Two 64-bit
                // members can therefore land on one int key, and the first in GetNames order keeps
                // it.
                return (int)convertible.ToInt64(null);
            }
            private static int ConvertSByte(object value) {
                var convertible = value as IConvertible;
                if (convertible == null) {
                    throw new ArgumentException("Value must be of type IConvertible", "value");
                }
                return convertible.ToSByte(null);
            }
            private static int ConvertUInt16(object value) {
                var convertible = value as IConvertible;
                if (convertible == null) {
                    throw new ArgumentException("Value must be of type IConvertible", "value");
                }
                return convertible.ToUInt16(null);
            }
            private static int ConvertUInt32(object value) {
                var convertible = value as IConvertible;
                if (convertible == null) {
                    throw new ArgumentException("Value must be of type IConvertible", "value");
                }
                // Values above Int32.MaxValue wrap negative, e.g. 0x80000000 becomes -2147483648,
                // the same int a Msg with those bits holds.
                return (int)convertible.ToUInt32(null);
            }
            private static int ConvertUInt64(object value) {
                var convertible = value as IConvertible;
                if (convertible == null) {
                    throw new ArgumentException("Value must be of type IConvertible", "value");
                }
                // The cast keeps only the low 32 bits, as in ConvertInt64, so values that differ
                // only above bit 31 share a key.
                return (int)convertible.ToUInt64(null);
            }

            public static Func<object, int> GetConvertDelegate([Annotations.NotNull] Type enumType) {
                if (enumType == null) { throw new ArgumentNullException("enumType"); }
                Func<object, int> convertDelegate;
                switch (Type.GetTypeCode(enumType)) {
                    case TypeCode.SByte:
                        convertDelegate = ConvertSByte;
                        break;
                    case TypeCode.Byte:
                        convertDelegate = ConvertByte;
                        break;
                    case TypeCode.Int16:
                        convertDelegate = ConvertInt16;
                        break;
                    case TypeCode.UInt16:
                        convertDelegate = ConvertUInt16;
                        break;
                    case TypeCode.Int32:
                        convertDelegate = ConvertInt32;
                        break;
                    case TypeCode.UInt32:
                        convertDelegate = ConvertUInt32;
                        break;
                    case TypeCode.Int64:
                        convertDelegate = ConvertInt64;
                        break;
                    case TypeCode.UInt64:
                        convertDelegate = ConvertUInt64;
                        break;
                    default:
                        throw new InvalidOperationException();
                }
                return convertDelegate;
            }
        }

        /// <summary>
        /// The runtime keeps one _ConvertDelegate for each closed T, chosen once from T's type code
        /// when the closed type initializes, so each later call costs one delegate invocation. An
        /// unsupported T makes the initializer throw, and every use of that closed type then fails
        /// with TypeInitializationException.
        /// </summary>
        static class EnumToUInt64Converter<T> where T : struct, IComparable, IFormattable, IConvertible {
            private delegate ulong ConvertDelegate(T value);

            public static ulong Convert(T value) {
                return _ConvertDelegate(value);
            }
            private static ulong ConvertByte(T value) {
                return value.ToByte(null);
            }
            /// <summary>
            /// Signed kinds sign-extend into ulong: a member of -1 becomes 0xFFFFFFFFFFFFFFFF, so
            /// such a member masks every high bit.
            /// </summary>
            private static ulong ConvertInt16(T value) {
                return (ulong)value.ToInt16(null);
            }
            private static ulong ConvertInt32(T value) {
                return (ulong)value.ToInt32(null);
            }
            private static ulong ConvertInt64(T value) {
                return (ulong)value.ToInt64(null);
            }
            private static ulong ConvertSByte(T value) {
                return (ulong)value.ToSByte(null);
            }
            private static ulong ConvertUInt16(T value) {
                return value.ToUInt16(null);
            }
            private static ulong ConvertUInt32(T value) {
                return value.ToUInt32(null);
            }
            private static ulong ConvertUInt64(T value) {
                return value.ToUInt64(null);
            }
            private static ConvertDelegate GetConvertDelegate() {
                ConvertDelegate convertDelegate;
                // default(T) is the enum's zero value. Its GetTypeCode reports the underlying
                // integral type, which is all this switch needs.
                switch (default(T).GetTypeCode()) {
                    case TypeCode.SByte:
                        convertDelegate = ConvertSByte;
                        break;
                    case TypeCode.Byte:
                        convertDelegate = ConvertByte;
                        break;
                    case TypeCode.Int16:
                        convertDelegate = ConvertInt16;
                        break;
                    case TypeCode.UInt16:
                        convertDelegate = ConvertUInt16;
                        break;
                    case TypeCode.Int32:
                        convertDelegate = ConvertInt32;
                        break;
                    case TypeCode.UInt32:
                        convertDelegate = ConvertUInt32;
                        break;
                    case TypeCode.Int64:
                        convertDelegate = ConvertInt64;
                        break;
                    case TypeCode.UInt64:
                        convertDelegate = ConvertUInt64;
                        break;
                    default:
                        throw new InvalidOperationException();
                }
                return convertDelegate;
            }
            private static ConvertDelegate _ConvertDelegate = GetConvertDelegate();
        }

        /// <summary>
        /// Maps each OCM case to the matching WM writer, so the body text is the same as for the
        /// plain message. The title still names the Msg value itself. Values outside these cases
        /// return false.
        /// </summary>
        static class OleControlMessages {
            private static void OcmCharToItem(WriteMessageContext context) {
                CommonWindowsMessages.WmCharToItem(context);
            }

            private static void OcmCommand(WriteMessageContext context) {
                CommonWindowsMessages.WmCommand(context);
            }

            private static void OcmCompareItem(WriteMessageContext context) {
                CommonWindowsMessages.WmCompareItem(context);
            }

            private static void OcmCtlColorBtn(WriteMessageContext context) {
                CommonWindowsMessages.WmCtlColorBtn(context);
            }

            private static void OcmCtlColorDlg(WriteMessageContext context) {
                CommonWindowsMessages.WmCtlColorDlg(context);
            }

            private static void OcmCtlColorEdit(WriteMessageContext context) {
                CommonWindowsMessages.WmCtlColorEdit(context);
            }

            private static void OcmCtlColorListBox(WriteMessageContext context) {
                CommonWindowsMessages.WmCtlColorListBox(context);
            }

            private static void OcmCtlColorMsgBox(WriteMessageContext context) {
                CommonWindowsMessages.WmCtlColorMsgBox(context);
            }

            private static void OcmCtlColorScrollBar(WriteMessageContext context) {
                CommonWindowsMessages.WmCtlColorScrollBar(context);
            }

            private static void OcmCtlColorStatic(WriteMessageContext context) {
                CommonWindowsMessages.WmCtlColorStatic(context);
            }

            private static void OcmDeleteItem(WriteMessageContext context) {
                CommonWindowsMessages.WmDeleteItem(context);
            }

            private static void OcmDrawItem(WriteMessageContext context) {
                CommonWindowsMessages.WmDrawItem(context);
            }

            private static void OcmHScroll(WriteMessageContext context) {
                CommonWindowsMessages.WmHScroll(context);
            }

            private static void OcmMeasureItem(WriteMessageContext context) {
                CommonWindowsMessages.WmMeasureItem(context);
            }

            private static void OcmNotify(WriteMessageContext context) {
                CommonWindowsMessages.WmNotify(context);
            }

            private static void OcmParentNotify(WriteMessageContext context) {
                CommonWindowsMessages.WmParentNotify(context);
            }

            private static void OcmVKeyToItem(WriteMessageContext context) {
                CommonWindowsMessages.WmVKeyToItem(context);
            }

            private static void OcmVScroll(WriteMessageContext context) {
                CommonWindowsMessages.WmVScroll(context);
            }

            /// <summary>
            /// Reached only when the reflected-bit, common and tab-control writers have all
            /// returned false for this Msg.
            /// </summary>
            internal static bool TryWriteOleControlMessage(WriteMessageContext context) {
                bool flag = false;
                switch ((OCM)context.Msg) {
                    case OCM.OCM_PARENTNOTIFY:
                        OcmParentNotify(context);
                        flag = true;
                        break;
                    case OCM.OCM_COMMAND:
                        OcmCommand(context);
                        flag = true;
                        break;
                    case OCM.OCM_NOTIFY:
                        OcmNotify(context);
                        flag = true;
                        break;
                    case OCM.OCM_CTLCOLORBTN:
                        OcmCtlColorBtn(context);
                        flag = true;
                        break;
                    case OCM.OCM_CTLCOLOREDIT:
                        OcmCtlColorEdit(context);
                        flag = true;
                        break;
                    case OCM.OCM_CTLCOLORDLG:
                        OcmCtlColorDlg(context);
                        flag = true;
                        break;
                    case OCM.OCM_CTLCOLORLISTBOX:
                        OcmCtlColorListBox(context);
                        flag = true;
                        break;
                    case OCM.OCM_CTLCOLORMSGBOX:
                        OcmCtlColorMsgBox(context);
                        flag = true;
                        break;
                    case OCM.OCM_CTLCOLORSCROLLBAR:
                        OcmCtlColorScrollBar(context);
                        flag = true;
                        break;
                    case OCM.OCM_CTLCOLORSTATIC:
                        OcmCtlColorStatic(context);
                        flag = true;
                        break;
                    case OCM.OCM_DRAWITEM:
                        OcmDrawItem(context);
                        flag = true;
                        break;
                    case OCM.OCM_MEASUREITEM:
                        OcmMeasureItem(context);
                        flag = true;
                        break;
                    case OCM.OCM_DELETEITEM:
                        OcmDeleteItem(context);
                        flag = true;
                        break;
                    case OCM.OCM_VKEYTOITEM:
                        OcmVKeyToItem(context);
                        flag = true;
                        break;
                    case OCM.OCM_CHARTOITEM:
                        OcmCharToItem(context);
                        flag = true;
                        break;
                    case OCM.OCM_COMPAREITEM:
                        OcmCompareItem(context);
                        flag = true;
                        break;
                    case OCM.OCM_HSCROLL:
                        OcmHScroll(context);
                        flag = true;
                        break;
                    case OCM.OCM_VSCROLL:
                        OcmVScroll(context);
                        flag = true;
                        break;
                }
                return flag;
            }
        }

        /// <summary>
        /// Pairs a label with a ValueWriter, so output reads 'label: value'. The base writer prints
        /// the object it receives. The field variant first pulls one field out of that object,
        /// which lets ComplexValueWriter pass the same owner to every field writer.
        /// </summary>
        static class NamedValueWriters {

            public class NamedValueWriter {
                private readonly string _Name;
                private ValueWriters.ValueWriter _ValueWriter;
                /// <summary>
                /// The writer comes from the shared per-type cache. Building writers for a struct
                /// therefore also builds, once, the writers for each type its fields use.
                /// </summary>
                public NamedValueWriter(string name, Type valueType) {
                    _Name = name;
                    _ValueWriter = ValueWriters.Get(valueType);
                }
                protected virtual Object GetValue(ref Object owner) {
                    return owner;
                }
                /// <summary>
                /// value is the owner. GetValue decides whether to print it whole or one of its
                /// fields, and the ref is never reassigned here.
                /// </summary>
                public void WriteTo(WriteContext context, ref Object value, bool condensed) {
                    context.Write("{0}: ", _Name);
                    var fieldValue = GetValue(ref value);
                    _ValueWriter.WriteTo(context, ref fieldValue, condensed);
                }
            }

            public static NamedValueWriter Create(string name, Type valueType) {
                return new NamedValueWriter(name, valueType);
            }

            public static NamedValueWriter Create(FieldInfo field) {
                return new FieldNamedValueWriter(field);
            }

            private class FieldNamedValueWriter : NamedValueWriter {
                private readonly FieldInfo _Field;
                public FieldNamedValueWriter(FieldInfo field)
                    : base(field.Name, field.FieldType) {
                    _Field = field;
                }
                /// <summary>
                /// FieldInfo.GetValue reads the field from the boxed owner and boxes it, so a
                /// nested struct is printed from its own copy.
                /// </summary>
                protected override object GetValue(ref object owner) {
                    return _Field.GetValue(owner);
                }
            }
        }

        /// <summary>
        /// Dumps a boxed value under a name, choosing the writer from the runtime type. A null
        /// value throws ArgumentNullException before any output.
        /// </summary>
        static class StructWriter {
            static public void Write(WriteContext context, string paramName, [Annotations.NotNull] ref Object value, bool condensed) {
                if (value == null) {
                    throw new ArgumentNullException("value");
                }
                var namedValueWriter = NamedValueWriters.Create(paramName, value.GetType());
                namedValueWriter.WriteTo(context, ref value, condensed);
            }
        }

        /// <summary>
        /// Boxes value once so the reflection writers can read fields from an object. The caller's
        /// struct is never touched.
        /// </summary>
        static class StructWriter<T> where T : struct {
            static public void Write(WriteContext context, string paramName, ref T value, bool condensed) {
                Object o = value;
                StructWriter.Write(context, paramName, ref o, condensed);
            }
        }

        /// <summary>
        /// Chooses and caches how each type is printed. Primitives go through a format string,
        /// enums print by name (flags enums as name lists), arrays element by element, and every
        /// other type as its instance fields in the order reflection returns them. Writers are
        /// built once per type and reused for every later message.
        /// </summary>
        static class ValueWriters {
            public abstract class ValueWriter {
                public abstract void WriteTo(WriteContext context, ref Object value, bool condensed);
            }

            /// <summary>
            /// Prints 'TypeName=[', then each field as 'name: value' separated by ', ', then ']'. A
            /// struct S with int fields a = 1 and b = 2 prints 'S=[a: 1, b: 2]'; a type with no
            /// instance fields prints 'S=[]'.
            /// </summary>
            class ComplexValueWriter : ValueWriter {
                private readonly IEnumerable<NamedValueWriters.NamedValueWriter> _NamedValueWriters;
                private readonly Type _Type;
                public ComplexValueWriter(Type type, [Annotations.NotNull] IEnumerable<NamedValueWriters.NamedValueWriter> namedValueWriters) {
                    if (namedValueWriters == null) {
                        throw new ArgumentNullException("namedValueWriters");
                    }
                    _Type = type;
                    _NamedValueWriters = namedValueWriters;
                }
                public override void WriteTo(WriteContext context, ref Object value, bool condensed) {
                    context.Write("{0}=[", _Type.Name);
                    // The flag turns true after the first field, so commas appear only between
                    // fields, never before the first or after the last.
                    bool insertSeparator = false;
                    foreach (var namedValueWriter in _NamedValueWriters) {
                        if (insertSeparator) {
                            context.Write(", ");
                        }
                        insertSeparator = true;
                        namedValueWriter.WriteTo(context, ref value, condensed);
                    }
                    context.Write("]");
                }
            }

            /// <summary>
            /// Formats a [Flags] enum as member names joined by ' | '. The member array is fixed
            /// when the writer is built, and leftover bits print as '0x..'. ValueWriters builds one
            /// instance per enum type.
            /// </summary>
            class EnumFlagsValueWriter : ValueWriter {
                private KeyValuePair<string, ulong>[] _NamesAndValues;
                private Func<IConvertible, ulong> _ToUInt64;
                private string _ZeroValueName;
                public EnumFlagsValueWriter(Type type) {
                    Initialize(type);
                }
                /// <summary>
                /// Members are tried in Enum.GetNames order, which sorts by unsigned value. Each
                /// nonzero member fully contained in the remaining bits is named and cleared. With
                /// A = 1, B = 2 and AB = 3 in enum T, the value 3 prints 'T_A | T_B', since A and B
                /// clear both bits before AB is reached; the value 8 prints '0x8'.
                /// </summary>
                private string FormatFlagsValue(ulong value) {
                    string ret;
                    if (value == 0) {
                        ret = _ZeroValueName;
                    }
                    else {
                        var matches = new List<string>();
                        foreach (var pair in _NamesAndValues) {
                            var v = pair.Value;
                            if (v == 0) { continue; }
                            if ((value & v) == v) {
                                matches.Add(pair.Key);
                                value &= ~v;
                                if (value == 0) { break; }
                            }
                        }
                        if (value != 0) {
                            matches.Add(string.Format("0x{0:X}", value));
                        }
                        ret = string.Join(" | ", matches);
                    }
                    return ret;
                }

                /// <summary>
                /// The first zero-valued member becomes _ZeroValueName, and its array slot stays
                /// default, a null name with value 0, which FormatFlagsValue skips. Further
                /// zero-valued members are stored but skipped the same way. An enum with no zero
                /// member prints zero as '0'.
                /// </summary>
                private void Initialize(Type type) {
                    _ToUInt64 = GetConvertDelegate(type);
                    var names = Enum.GetNames(type);
                    _NamesAndValues = new KeyValuePair<string, ulong>[names.Length];
                    var values = Enum.GetValues(type);
                    for (int i = 0; i < names.Length; i++) {
                        var u64 = _ToUInt64((IConvertible)values.GetValue(i));
                        if (u64 == 0 && _ZeroValueName == null)
                            _ZeroValueName = type.Name + "_" + names[i];
                        else
                            _NamesAndValues[i] = new KeyValuePair<string, ulong>(type.Name + "_" + names[i], u64);
                    }
                    if (_ZeroValueName == null)
                        _ZeroValueName = "0";
                }

                /// <summary>
                /// value is the boxed enum. Casting it to IConvertible lets the delegate read it
                /// through the To* method that matches the underlying type.
                /// </summary>
                public override void WriteTo(WriteContext context, ref Object value, bool condensed) {
                    var ulongValue = _ToUInt64((IConvertible)value);
                    context.Write(FormatFlagsValue(ulongValue));
                }

                /// <summary>
                /// The same type-code switch as EnumToUInt64Converter, written as IConvertible
                /// lambdas because the enum type is known only at run time here. Signed kinds
                /// sign-extend, so an SByte member of -1 becomes 0xFFFFFFFFFFFFFFFF.
                /// </summary>
                private static Func<IConvertible, ulong> GetConvertDelegate(Type type) {
                    Func<IConvertible, ulong> convertDelegate;
                    switch (Type.GetTypeCode(type)) {
                        case TypeCode.SByte:
                            convertDelegate = value => (ulong)value.ToSByte(null);
                            break;
                        case TypeCode.Byte:
                            convertDelegate = value => (ulong)value.ToByte(null);
                            break;
                        case TypeCode.Int16:
                            convertDelegate = value => (ulong)value.ToInt16(null);
                            break;
                        case TypeCode.UInt16:
                            convertDelegate = value => (ulong)value.ToUInt16(null);
                            break;
                        case TypeCode.Int32:
                            convertDelegate = value => (ulong)value.ToInt32(null);
                            break;
                        case TypeCode.UInt32:
                            convertDelegate = value => (ulong)value.ToUInt32(null);
                            break;
                        case TypeCode.Int64:
                            convertDelegate = value => (ulong)value.ToInt64(null);
                            break;
                        case TypeCode.UInt64:
                            convertDelegate = value => value.ToUInt64(null);
                            break;
                        default:
                            throw new InvalidOperationException();
                    }
                    return convertDelegate;
                }
            }

            /// <summary>
            /// Formats the whole value with one composite format string. For example, 'Color.{0}'
            /// prints 'Color.Red' for a non-flags enum Color holding Red.
            /// </summary>
            class SimpleValueWriter : ValueWriter {
                private string _Format;
                public SimpleValueWriter(string format) {
                    _Format = format;
                }
                public override void WriteTo(WriteContext context, ref Object value, bool condensed) {
                    context.Write(_Format, value);
                }
            }

            /// <summary>
            /// Prints 'ItemType[]=[', then each element in braces, comma-separated: an int[] {1, 2}
            /// gives 'Int32[]=[{1}, {2}]'. A null element prints '{}', and a null array prints
            /// 'Int32[]=[]'.
            /// </summary>
            class ArrayValueWriter : ValueWriter {
                private readonly Type _ItemType;
                private ValueWriter _ItemValueWriter;
                public ArrayValueWriter(Type itemType) {
                    _ItemType = itemType;
                    // The element writer is fetched from the cache when this writer is built, so a
                    // jagged array chains one writer per level.
                    _ItemValueWriter = Get(itemType);
                }
                public override void WriteTo(WriteContext context, ref Object value, bool condensed) {
                    var arr = value as Array;
                    context.Write("{0}[]=[", _ItemType.Name);
                    if (arr != null) {
                        var length = arr.Length;
                        for (int i = 0; i < length; i++) {
                            if (i > 0) {
                                context.Write(", ");
                            }
                            context.Write("{");
                            var v = arr.GetValue(i);
                            if (v != null) {
                                _ItemValueWriter.WriteTo(context, ref v, condensed);
                            }
                            context.Write("}");
                        }
                    }
                    context.Write("]");
                }
            }

            /// <summary>
            /// Per-type writer cache shared by every context. Entries are added on first use and
            /// never removed.
            /// </summary>
            private static Dictionary<Type, ValueWriter> _ValueWriters = new Dictionary<Type,ValueWriter>();

            /// <summary>
            /// Reflection counts IntPtr as primitive, so it is singled out inside the primitive
            /// branch to print in hex, while other primitives use '{0}'. For enums, FlagsAttribute
            /// is looked up on the type itself and decides between the name-list and plain-name
            /// writers.
            /// </summary>
            private static ValueWriter Create([Annotations.NotNull] Type type) {
                if (type == null) {
                    throw new ArgumentNullException("type");
                }
                ValueWriter writer;
                if (type.IsPrimitive) {
                    if (type == typeof(IntPtr)) {
                        writer = new SimpleValueWriter("0x{0:X}");
                    }
                    else {
                        writer = new SimpleValueWriter("{0}");
                    }
                }
                else if (type.IsEnum) {
                    if (type.GetCustomAttributes(typeof(FlagsAttribute), false).Length > 0) {
                        writer = new EnumFlagsValueWriter(type);
                    }
                    else {
                        writer = new SimpleValueWriter(type.Name + ".{0}");
                    }
                }
                else if (type.IsArray) {
                    writer = new ArrayValueWriter(type.GetElementType());
                }
                else {
                    var namedValueWriters = new List<NamedValueWriters.NamedValueWriter>();
                    // Instance fields of every visibility are included, so non-public fields
                    // appear in the dump under their own names.
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)) {
                        namedValueWriters.Add(NamedValueWriters.Create(field));
                    }

                    writer = new ComplexValueWriter(type, namedValueWriters);
                }

                return writer;
            }

            /// <summary>
            /// Returns the cached writer or creates one. Creation finishes before the entry is
            /// stored, and a complex writer fetches its field types' writers while it is being
            /// built, so nested types enter the cache before the type that contains them.
            /// </summary>
            public static ValueWriter Get(Type type) {
                ValueWriter writer;
                if (!_ValueWriters.TryGetValue(type, out writer)) {
                    _ValueWriters[type] = writer = Create(type);
                }
                return writer;
            }
        }
    }
}
