/*
 * Builds single-line text commands that read, write or trigger named printer variables, and turns
 * the text the printer sends back into typed values. Four constant format strings set the shape of
 * each command line. Four small builder classes each hold one variable name plus the delegates
 * that convert values to and from text. The many nested category classes expose one property per
 * variable, and every read of such a property creates a new builder. The caller takes the command
 * text, sends it, and for reads passes the reply to FormatResponse. The only shared data are the
 * static enum-to-text tables, which are filled once when their class is first used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Printing.SvgRendering.Cpcl
{
    internal partial class SetGetDoCommands
    {
        #region private constants

        /// <summary>
        /// Every command line starts with this marker. All the format strings below are built from
        /// it by constant concatenation, so changing it changes all four formats at once.
        /// </summary>
        private const string COMMAND_BEGIN = "!";
        /// <summary>
        /// Utility-command header shared by the get, set and do formats. Each format appends a
        /// space, the verb and the quoted variable name after it.
        /// </summary>
        private const string SINGLE_UTILITY_COMMAND = COMMAND_BEGIN + " U1";
        /// <summary>
        /// Read format: {0} is the variable name inside double quotes. For Application.Name it
        /// gives ! U1 getvar "appl.name" followed by CR LF. END_LINE is used here before it is
        /// declared, which is legal because the compiler evaluates constants regardless of their
        /// order in the text.
        /// </summary>
        private const string GET_VAR_FORMAT = SINGLE_UTILITY_COMMAND + " getvar \"{0}\"" + END_LINE;
        /// <summary>
        /// Write format with two quoted placeholders, the name and the value text.
        /// Bluetooth.Discoverable set to true yields ! U1 setvar "bluetooth.discoverable" "on" plus
        /// CR LF.
        /// </summary>
        private const string SET_VAR_FORMAT = SINGLE_UTILITY_COMMAND + " setvar \"{0}\" \"{1}\"" + END_LINE;
        /// <summary>
        /// Action format with no argument. Device.Reset produces ! U1 do "device.reset" plus CR LF.
        /// </summary>
        private const string DO_NO_VALUE_FORMAT = SINGLE_UTILITY_COMMAND + " do \"{0}\"" + END_LINE;
        /// <summary>
        /// Action format with one quoted argument. Device.RestoreDefaults with Wlan produces ! U1
        /// do "device.restore_defaults" "wlan" plus CR LF, the second string coming from the
        /// restore-defaults lookup table.
        /// </summary>
        private const string DO_WITH_VALUE_FORMAT = SINGLE_UTILITY_COMMAND + " do \"{0}\" \"{1}\"" + END_LINE;
        /// <summary>
        /// CR LF ends every format so that each command stands as one complete line. Without it, a
        /// command would have no terminator and the next command sent would continue the same line.
        /// </summary>
        private const string END_LINE = "\r\n";

        #endregion private constants

        #region internal method

        /// <summary>
        /// Bidirectional lookup between enum and string.
        /// </summary>
        private class EnumToStringLookup<TEnum> : IEnumerable<KeyValuePair<string, TEnum>> where TEnum : struct
        {
            /// <summary>
            /// Sole storage of the table: the keys are the exact wire strings and the values are
            /// the enum members. It uses the default string comparer, so key lookup is ordinal and
            /// case-sensitive, and duplicate keys are refused.
            /// </summary>
            private Dictionary<string, TEnum> _InternalDictioanry;

            /// <summary>
            /// Each table gets its own empty dictionary, so the static tables in CommPort and
            /// Device never share entries.
            /// </summary>
            public EnumToStringLookup()
            {
                _InternalDictioanry = new Dictionary<string, TEnum>();
            }

            /// <summary>
            /// Implementing IEnumerable together with an Add(string, TEnum) method is what lets the
            /// brace-initialised tables in CommPort and Device compile. For each braced pair the
            /// compiler emits a call to Add.
            /// </summary>
            public IEnumerator<KeyValuePair<string, TEnum>> GetEnumerator()
            {
                return _InternalDictioanry.GetEnumerator();
            }

            /// <summary>
            /// The non-generic enumerator only forwards to the generic one, so both iterate the
            /// same dictionary.
            /// </summary>
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// Dictionary.Add throws ArgumentException on a repeated key. Because the tables are
            /// static field initializers, such an exception would surface as a
            /// TypeInitializationException the first time the enclosing class is used. Repeated
            /// enum values are accepted.
            /// </summary>
            public void Add(string key, TEnum value)
            {
                _InternalDictioanry.Add(key, value);
            }

            /// <summary>
            /// Reverse lookup by linear scan. object.Equals boxes both enum values and compares
            /// them. If the value has no entry, First throws InvalidOperationException; for
            /// example, Parity.Mark is not in the parity table. If two keys mapped to the same
            /// value, the pair met first in enumeration would win. The tables hold at most five
            /// entries, so the scan stays short.
            /// </summary>
            public string Get(TEnum value)
            {
                return _InternalDictioanry.First(x => object.Equals(x.Value, value)).Key;
            }

            /// <summary>
            /// Forward lookup through the indexer: an exact, case-sensitive match or a
            /// KeyNotFoundException. A reply of "n" against the parity table throws even though "N"
            /// is present, and a null key throws ArgumentNullException.
            /// </summary>
            public TEnum Get(string value)
            {
                return _InternalDictioanry[value];
            }
        }

        /// <summary>
        /// Read-only variable: pairs a variable name with the parser for its reply. The instance
        /// holds no reply and both fields are readonly, so one instance can build any number of
        /// identical requests.
        /// </summary>
        internal class GetVarCommand<TValue>
            : IGetVarCommand<TValue> 
        {
            /// <summary>
            /// Placed verbatim between the quotes of the getvar line, with no validation.
            /// string.Format renders a null argument as empty text.
            /// </summary>
            private readonly string _Command;
            /// <summary>
            /// Converts the raw reply to TValue. Any exception it throws, such as a FormatException
            /// from int.Parse, passes straight out of FormatResponse.
            /// </summary>
            private readonly Func<string, TValue> _ToValueDelegate;

            public GetVarCommand(string command,
                                 Func<string, TValue> toValueDelegate)
            {
                _Command = command;
                _ToValueDelegate = toValueDelegate;
            }

            /// <summary>
            /// Pure formatting with the same output on every call. Application.Version gives ! U1
            /// getvar "appl.version" plus CR LF.
            /// </summary>
            public string GetCommand()
            {
                return string.Format(GET_VAR_FORMAT, _Command);
            }

            /// <summary>
            /// Only applies the parser. Trimming the line terminator or removing quotes from the
            /// reply must happen before this call. With int.Parse, "12" becomes 12 while "abc"
            /// throws FormatException.
            /// </summary>
            public TValue FormatResponse(string response)
            {
                return _ToValueDelegate(response);
            }
        }

        /// <summary>
        /// Write-only variable: it builds setvar lines and has no reply parsing.
        /// </summary>
        internal class SetVarCommand<TValue>
            : ISetVarCommand<TValue>
        {
            private readonly string _Command;
            /// <summary>
            /// Turns the caller's value into the text placed inside the second pair of quotes.
            /// </summary>
            private readonly Func<TValue, string> _FromValueDelegate;

            public SetVarCommand(string command,
                                 Func<TValue, string> fromValueDelegate)
            {
                _Command = command;
                _FromValueDelegate = fromValueDelegate;
            }

            /// <summary>
            /// Runs the converter on each call and inserts its result as given between the quotes.
            /// A bool converter writing "off" for false yields ...setvar "name" "off" followed by
            /// CR LF.
            /// </summary>
            public string GetSetCommand(TValue value)
            {
                return string.Format(SET_VAR_FORMAT, _Command, _FromValueDelegate(value));
            }
        }

        /// <summary>
        /// Action without an argument; the whole command is fixed by the name passed in.
        /// </summary>
        internal class DoCommand
            : IDoCommand
        {
            private readonly string _Command;

            public DoCommand(string command)
            {
                _Command = command;
            }

            /// <summary>
            /// The output depends only on the stored name, so Device.Reset always yields the same
            /// line.
            /// </summary>
            public string GetCommand()
            {
                return string.Format(DO_NO_VALUE_FORMAT, _Command);
            }
        }

        /// <summary>
        /// Action that takes one argument, converted to text by the supplied delegate.
        /// </summary>
        internal class DoCommandWithValue<TValue>
            : IDoCommandWithValue<TValue>
        {
            private readonly string _Command;
            /// <summary>
            /// Converts the argument for the second pair of quotes. For the enum-backed actions
            /// this is a lookup-table Get, which can throw before any text is built.
            /// </summary>
            private readonly Func<TValue, string> _FromValueDelegate;

            public DoCommandWithValue(string command,
                                      Func<TValue, string> fromValueDelegate)
            {
                _Command = command;
                _FromValueDelegate = fromValueDelegate;
            }

            /// <summary>
            /// RestoreDefaults with Ip: the lookup returns "ip", giving ! U1 do
            /// "device.restore_defaults" "ip" plus CR LF. An enum value missing from the table
            /// throws InvalidOperationException instead.
            /// </summary>
            public string GetCommand(TValue value)
            {
                return string.Format(DO_WITH_VALUE_FORMAT, _Command, _FromValueDelegate(value));
            }
        }

        /// <summary>
        /// Read-and-write variable: one name serves both the getvar and the setvar lines, so a
        /// value read with FormatResponse can be written back with GetSetCommand. For the on/off
        /// converters, "on" reads as true and writes back as "on".
        /// </summary>
        internal class GetVarSetVarCommand<TValue>
            : IGetVarSetVarCommand<TValue>
        {
            /// <summary>
            /// Shared by both directions, so a typo in the constant breaks reading and writing
            /// together.
            /// </summary>
            private readonly string _Command;
            /// <summary>
            /// Parser for replies; it must accept the text the printer returns for this variable.
            /// </summary>
            private readonly Func<string, TValue> _ToValueDelegate;
            /// <summary>
            /// Formatter for writes. Its output should be text the parser accepts, or a value
            /// written and then read back would not match.
            /// </summary>
            private readonly Func<TValue, string> _FromValueDelegate;

            public GetVarSetVarCommand(string command,
                                       Func<string, TValue> toValueDelegate,
                                       Func<TValue, string> fromValueDelegate)
            {
                _Command = command;
                _ToValueDelegate = toValueDelegate;
                _FromValueDelegate = fromValueDelegate;
            }

            /// <summary>
            /// Same getvar text that GetVarCommand builds for a read-only variable.
            /// </summary>
            public string GetCommand()
            {
                return string.Format(GET_VAR_FORMAT, _Command);
            }

            /// <summary>
            /// Parses with the stored delegate. Removing terminators or quotes from the reply is
            /// the caller's job, as in GetVarCommand.
            /// </summary>
            public TValue FormatResponse(string response)
            {
                return _ToValueDelegate(response);
            }

            /// <summary>
            /// CommPort.Baud with 19200 produces ! U1 setvar "comm.baud" "19200" plus CR LF, the
            /// number coming from int.ToString in the current culture.
            /// </summary>
            public string GetSetCommand(TValue value)
            {
                return string.Format(SET_VAR_FORMAT, _Command, _FromValueDelegate(value));
            }
        }

        #endregion internal method

        #region type classes

        /// <summary>
        /// Three read-only application variables. Every property read creates a new command object,
        /// so two reads of the same property are not reference-equal, though their command text is
        /// the same.
        /// </summary>
        internal class Application
        {
            #region private constants

            /// <summary>
            /// These strings go verbatim into the command's quotes. The compiler cannot check them,
            /// so a misspelling still compiles but asks the printer for a different variable.
            /// </summary>
            private const string APPL_DATE = "appl.date";
            private const string APPL_NAME = "appl.name";
            private const string APPL_VERSION = "appl.version";

            #endregion private constants

            #region IGetVarCommands

            /// <summary>
            /// DateTime.Parse with one argument uses the current culture and throws FormatException
            /// on text it cannot read. No set form exists for this variable.
            /// </summary>
            public IGetVarCommand<DateTime> Date => new GetVarCommand<DateTime>(APPL_DATE,
                                                                                DateTime.Parse);

            /// <summary>
            /// The identity delegate returns the reply unchanged, including any spaces or
            /// terminator the caller left in it.
            /// </summary>
            public IGetVarCommand<string> Name => new GetVarCommand<string>(APPL_NAME,
                                                                            x => x);

            /// <summary>
            /// The version is kept as text, so any version format is accepted without parsing.
            /// </summary>
            public IGetVarCommand<string> Version => new GetVarCommand<string>(APPL_VERSION,
                                                                               x => x);

            #endregion IGetVarCommands
        }

        /// <summary>
        /// Bluetooth variables, mostly readable and writable, with Connected, ConnectedSecurityMode
        /// and Address read-only. The nested Afh and Radio classes are separate types: creating a
        /// Bluetooth instance does not create them.
        /// </summary>
        public class Bluetooth
        {
            #region private constants

            private const string BLUETOOTH_ADDRESS = "bluetooth.address";
            private const string BLUETOOTH_AUTHENTICATION = "bluetooth.authentication";
            private const string BLUETOOTH_BLUETOOTH_PIN = "bluetooth.bluetooth_pin";
            private const string BLUETOOTH_CONNECTED = "bluetooth.connected";
            private const string BLUETOOTH_CONNECTED_SECURITY_MODE = "bluetooth.connected_security_mode";
            private const string BLUETOOTH_DATE = "bluetooth.date";
            private const string BLUETOOTH_DISCOVERABLE = "bluetooth.discoverable";
            private const string BLUETOOTH_ENABLE = "bluetooth.enable";
            private const string BLUETOOTH_ENCRYPTION = "bluetooth.encryption";
            private const string BLUETOOTH_FRIENDLY_NAME = "bluetooth.friendly_name";
            private const string BLUETOOTH_LOCAL_NAME = "bluetooth.local_name";
            private const string BLUETOOTH_MINIMUM_SECURITY_MODE = "bluetooth.minimum_security_mode";
            private const string BLUETOOTH_SHORT_ADDRESS = "bluetooth.short_address";
            private const string BLUETOOTH_VERSION = "bluetooth.version";

            #endregion private constants

            #region IGetVarSetVarCommands

            /// <summary>
            /// The reply is parsed as an int, and int.Parse accepts surrounding whitespace and a
            /// leading sign, so " 3 " reads as 3. On writes, int.ToString produces the text.
            /// </summary>
            public IGetVarSetVarCommand<int> MinimumSecurityMode => new GetVarSetVarCommand<int>(BLUETOOTH_MINIMUM_SECURITY_MODE,
                                                                                                 int.Parse,
                                                                                                 x => x.ToString());

            /// <summary>
            /// Text in both directions with no mapping, so the caller must know the values the
            /// printer accepts.
            /// </summary>
            public IGetVarSetVarCommand<string> Authentication => new GetVarSetVarCommand<string>(BLUETOOTH_AUTHENTICATION,
                                                                                                  x => x,
                                                                                                  x => x);

            /// <summary>
            /// The property name Pin maps to the key "bluetooth.bluetooth_pin". The value passes
            /// through unchanged both ways.
            /// </summary>
            public IGetVarSetVarCommand<string> Pin => new GetVarSetVarCommand<string>(BLUETOOTH_BLUETOOTH_PIN,
                                                                                       x => x,
                                                                                       x => x);

            /// <summary>
            /// Returned as raw text rather than a bool, so callers compare the string themselves.
            /// </summary>
            public IGetVarCommand<string> Connected => new GetVarCommand<string>(BLUETOOTH_CONNECTED,
                                                                                 x => x);

            /// <summary>
            /// Read-only raw text, unlike MinimumSecurityMode, which is parsed as an int.
            /// </summary>
            public IGetVarCommand<string> ConnectedSecurityMode => new GetVarCommand<string>(BLUETOOTH_CONNECTED_SECURITY_MODE,
                                                        x => x);

            /// <summary>
            /// Only the exact, case-sensitive text "on" reads as true. "ON", "off", an empty string
            /// or "on" with a trailing CR LF all read as false. Writing true sends "on" and false
            /// sends "off".
            /// </summary>
            public IGetVarSetVarCommand<bool> Discoverable => new GetVarSetVarCommand<bool>(BLUETOOTH_DISCOVERABLE,
                                                                                            x => x == "on",
                                                                                            x => x ? "on" : "off");

            /// <summary>
            /// The property Enabled maps to the key "bluetooth.enable", using the same on/off rule
            /// as Discoverable.
            /// </summary>
            public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(BLUETOOTH_ENABLE,
                                                                                       x => x == "on",
                                                                                       x => x ? "on" : "off");

            /// <summary>
            /// A reply of "on" gives true, and any other text gives false.
            /// </summary>
            public IGetVarSetVarCommand<bool> Encryption => new GetVarSetVarCommand<bool>(BLUETOOTH_ENCRYPTION,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

            public IGetVarSetVarCommand<string> FriendlyName => new GetVarSetVarCommand<string>(BLUETOOTH_FRIENDLY_NAME,
                                                                                                x => x,
                                                                                                x => x);

            /// <summary>
            /// Read-only; there is no setter form for this key.
            /// </summary>
            public IGetVarCommand<string> Address => new GetVarCommand<string>(BLUETOOTH_ADDRESS,
                                                                               x => x);

            /// <summary>
            /// Parsing and formatting both follow the current culture. The text written is whatever
            /// DateTime.ToString() produces there, so reading it back relies on the same culture.
            /// </summary>
            public IGetVarSetVarCommand<DateTime> Date => new GetVarSetVarCommand<DateTime>(BLUETOOTH_DATE,
                                                                                            DateTime.Parse,
                                                                                            x => x.ToString());

            public IGetVarSetVarCommand<string> LocalName => new GetVarSetVarCommand<string>(BLUETOOTH_LOCAL_NAME,
                                                                                             x => x,
                                                                                             x => x);

            /// <summary>
            /// The value is kept as text, with no address parsing in either direction.
            /// </summary>
            public IGetVarSetVarCommand<string> ShortAddress => new GetVarSetVarCommand<string>(BLUETOOTH_SHORT_ADDRESS,
                                                                                                x => x,
                                                                                                x => x);

            public IGetVarSetVarCommand<string> Version => new GetVarSetVarCommand<string>(BLUETOOTH_VERSION,
                                                                                           x => x,
                                                                                           x => x);

            #endregion IGetVarSetVarCommands

            #region type classes

            /// <summary>
            /// A separate nested type; callers instantiate it on its own with new Bluetooth.Afh().
            /// Its variable names all start with "bluetooth.afh".
            /// </summary>
            public class Afh
            {
                #region private constants

                private const string BLUETOOTH_AFH_MAP = "bluetooth.afh_map";
                private const string BLUETOOTH_AFH_MAP_CURR = "bluetooth.afh_map_curr";
                private const string BLUETOOTH_AFH_MODE = "bluetooth.afh_mode";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The map stays as raw text, with no parsing of its contents.
                /// </summary>
                public IGetVarSetVarCommand<string> AfhMap => new GetVarSetVarCommand<string>(BLUETOOTH_AFH_MAP,
                                                                                              x => x,
                                                                                              x => x);

                /// <summary>
                /// The property Enabled maps to "bluetooth.afh_mode" and follows the on/off rule.
                /// </summary>
                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(BLUETOOTH_AFH_MODE,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

                /// <summary>
                /// The key is "bluetooth.afh_map_curr", kept as text both ways.
                /// </summary>
                public IGetVarSetVarCommand<string> CurrentMap => new GetVarSetVarCommand<string>(BLUETOOTH_AFH_MAP_CURR,
                                                                                                  x => x,
                                                                                                  x => x);

                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Radio-related Bluetooth variables as a separate nested type.
            /// </summary>
            public class Radio
            {
                #region private constants

                private const string BLUETOOTH_RADIO_AUTO_BAUD = "bluetooth.radio_auto_baud";
                private const string BLUETOOTH_RADIO_VERSION = "bluetooth.radio_version";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// Integer both ways. A reply such as "yes" would throw FormatException from
                /// int.Parse.
                /// </summary>
                public IGetVarSetVarCommand<int> AutoBaud => new GetVarSetVarCommand<int>(BLUETOOTH_RADIO_AUTO_BAUD,
                                                                                          int.Parse,
                                                                                          x => x.ToString());

                public IGetVarSetVarCommand<string> Version => new GetVarSetVarCommand<string>(BLUETOOTH_RADIO_VERSION,
                                                                                               x => x,
                                                                                               x => x);

                #endregion IGetVarSetVarCommands
            }

            #endregion type classes
        }

        public class Card
        {
            #region private constants

            private const string CARD_CARDID = "card.cardid";
            private const string CARD_CISPROC = "card.cisproc";
            private const string CARD_COR = "card.cor";
            private const string CARD_DEFCFG = "card.defcfg";
            private const string CARD_DEFMACADDR = "card.defmacaddr";
            private const string CARD_ENABLE = "card.enable";
            private const string CARD_FCRBASE = "card.fcrbase";
            private const string CARD_FCRLIST = "card.fcrlist";
            private const string CARD_FNCODE = "card.fncode";
            private const string CARD_IDTEXT1 = "card.idtext1";
            private const string CARD_IDTEXT2 = "card.idtext2";
            private const string CARD_IDTEXT3 = "card.idtext3";
            private const string CARD_IDTEXT4 = "card.idtext4";
            private const string CARD_INSERTED = "card.inserted";
            private const string CARD_MAC_ADDR = "card.mac_addr";
            private const string CARD_MAC_RAW = "card.mac_raw";
            private const string CARD_MFGID = "card.mfgid";
            #endregion private constants
        }

        /// <summary>
        /// Serial settings: integers and a bool, plus two System.IO.Ports enums that pass through
        /// the static lookup tables below.
        /// </summary>
        public class CommPort
        {
            #region private constants

            private const string COMM_BAUD = "comm.baud";
            private const string COMM_DATA_BITS = "comm.data_bits";
            private const string COMM_DSR = "comm.dsr";
            private const string COMM_HANDSHAKE = "comm.handshake";
            private const string COMM_PARITY = "comm.parity";
            private const string COMM_STOP_BITS = "comm.stop_bits";

            #endregion private constants

            #region IGetVarSetVarCommands

            /// <summary>
            /// Parsed with int.Parse and written with int.ToString.
            /// </summary>
            public IGetVarSetVarCommand<int> DataBits => new GetVarSetVarCommand<int>(COMM_DATA_BITS,
                                                                                      int.Parse,
                                                                                      x => x.ToString());

            /// <summary>
            /// Both delegates name the same method group, and the compiler picks the overload by
            /// delegate type: Get(string) for parsing and Get(Handshake) for formatting. A reply of
            /// "rts/cts" reads as RequestToSend. Writing RequestToSendXOnXOff throws
            /// InvalidOperationException because that member has no key.
            /// </summary>
            public IGetVarSetVarCommand<global::System.IO.Ports.Handshake> Handshake => new GetVarSetVarCommand<global::System.IO.Ports.Handshake>(COMM_HANDSHAKE,
                                                                                                                                                  _HandshakeLookup.Get,
                                                                                                                                                  _HandshakeLookup.Get);

            /// <summary>
            /// A reply of "E" reads as Parity.Even. Lower-case "e" throws KeyNotFoundException, and
            /// writing Parity.Mark or Parity.Space throws InvalidOperationException because those
            /// members have no entry.
            /// </summary>
            public IGetVarSetVarCommand<global::System.IO.Ports.Parity> Parity => new GetVarSetVarCommand<global::System.IO.Ports.Parity>(COMM_PARITY,
                                                                                                                                          _ParityLookup.Get,
                                                                                                                                          _ParityLookup.Get);

            /// <summary>
            /// Kept as a plain int rather than the StopBits enum, so "1" reads as 1 and 2 writes as
            /// "2".
            /// </summary>
            public IGetVarSetVarCommand<int> StopBits => new GetVarSetVarCommand<int>(COMM_STOP_BITS,
                                                                                      int.Parse,
                                                                                      x => x.ToString());

            /// <summary>
            /// The on/off rule applies: only the exact text "on" is true.
            /// </summary>
            public IGetVarSetVarCommand<bool> Dsr => new GetVarSetVarCommand<bool>(COMM_DSR,
                                                                                   x => x == "on",
                                                                                   x => x ? "on" : "off");

            /// <summary>
            /// Plain integer, with no check that the number is a valid serial rate.
            /// </summary>
            public IGetVarSetVarCommand<int> Baud => new GetVarSetVarCommand<int>(COMM_BAUD,
                                                                                  int.Parse,
                                                                                  x => x.ToString());

            #endregion IGetVarSetVarCommands

            #region lookup tables

            /// <summary>
            /// A static table built once, when CommPort's static fields are initialised, and shared
            /// by every CommPort instance and every Handshake command it creates. readonly fixes
            /// only the reference.
            /// </summary>
            private static readonly EnumToStringLookup<global::System.IO.Ports.Handshake> _HandshakeLookup
                = new EnumToStringLookup<global::System.IO.Ports.Handshake>
                {
                    { "xon/xoff", global::System.IO.Ports.Handshake.XOnXOff },
                    { "rts/cts", global::System.IO.Ports.Handshake.RequestToSend },
                    { "none", global::System.IO.Ports.Handshake.None },
                };

            /// <summary>
            /// Single upper-case letter keys with three entries, so only None, Odd and Even convert
            /// in either direction.
            /// </summary>
            private static readonly EnumToStringLookup<global::System.IO.Ports.Parity> _ParityLookup
                = new EnumToStringLookup<global::System.IO.Ports.Parity>
                {
                    { "N", global::System.IO.Ports.Parity.None },
                    { "O", global::System.IO.Ports.Parity.Odd },
                    { "E", global::System.IO.Ports.Parity.Even },
                };

            #endregion lookup tables

            #region type classes

            public enum CommParity
            {
                None,
                Odd,
                Even,
            }

            #endregion type classes
        }

        /// <summary>
        /// Device variables, covering all three command kinds: getvar/setvar properties, a plain do
        /// action (Reset) and a do action with an argument (RestoreDefaults).
        /// </summary>
        public class Device
        {
            #region private constants

            private const string DEVICE_FRIENDLY_NAME = "device.friendly_name";
            private const string DEVICE_LANGUAGES = "device.languages";
            private const string DEVICE_RESET = "device.reset";
            private const string DEVICE_RESTORE_DEFAULTS = "device.restore_defaults";
            private const string DEVICE_SAVE_2_KEY = "device.save_2key";
            private const string DEVICE_USER_P1 = "device.user_p1";
            private const string DEVICE_USER_P2 = "device.user_p2";
            private const string DEVICE_UPTIME = "device.uptime";
            private const string DEVICE_UNIQUE_ID = "device.unique_id";
            private const string DEVICE_PNP_OPTION = "device.pnp_option";
            private const string DEVICE_DOWNLOAD_CONNECTION_TIMEOUT = "device.download_connection_timeout";

            #endregion private constants

            #region IGetVarSetVarCommands

            /// <summary>
            /// Mapped through _DeviceLanguagesLookup. A reply of "epl_zpl" reads as EplZpl. "EPL"
            /// and "ZPL" are matched upper-case only, so a reply of "epl" throws
            /// KeyNotFoundException.
            /// </summary>
            public IGetVarSetVarCommand<DeviceLanguage> Language => new GetVarSetVarCommand<DeviceLanguage>(DEVICE_LANGUAGES,
                                                                                                             _DeviceLanguagesLookup.Get,
                                                                                                             _DeviceLanguagesLookup.Get);

            /// <summary>
            /// Fixed text with no argument, built on each read of the property.
            /// </summary>
            public IDoCommand Reset => new DoCommand(DEVICE_RESET);

            /// <summary>
            /// Only a formatter is supplied, since do actions send no value back here. Each of the
            /// four categories has a table entry.
            /// </summary>
            public IDoCommandWithValue<RestoreDefaultsCategory> RestoreDefaults => new DoCommandWithValue<RestoreDefaultsCategory>(DEVICE_RESTORE_DEFAULTS,
                                                                                                                                    _RestoreDefaultsCategoryLookup.Get);
            /// <summary>
            /// The key is "device.user_p1", passed through unchanged. UserValues2 uses
            /// "device.user_p2".
            /// </summary>
            public IGetVarSetVarCommand<string> UserValues1 => new GetVarSetVarCommand<string>(DEVICE_USER_P1,
                                                                                               x => x,
                                                                                               x => x);

            public IGetVarSetVarCommand<string> UserValues2 => new GetVarSetVarCommand<string>(DEVICE_USER_P2,
                                                                                               x => x,
                                                                                               x => x);

            /// <summary>
            /// Uses its own table with lower-case keys, so "zpl" is accepted here while Language
            /// expects "ZPL".
            /// </summary>
            public IGetVarSetVarCommand<PnpOptionType> PnpOption => new GetVarSetVarCommand<PnpOptionType>(DEVICE_PNP_OPTION,
                                                                                                           _PnpOptionTypeLookup.Get,
                                                                                                           _PnpOptionTypeLookup.Get);

            /// <summary>
            /// The key is "device.save_2key", with the on/off rule in both directions.
            /// </summary>
            public IGetVarSetVarCommand<bool> Save2Key => new GetVarSetVarCommand<bool>(DEVICE_SAVE_2_KEY,
                                                                                        x => x == "on",
                                                                                        x => x ? "on" : "off");

            /// <summary>
            /// Integer both ways. Replies beyond the int range throw OverflowException.
            /// </summary>
            public IGetVarSetVarCommand<int> DownloadConnectionTimeout => new GetVarSetVarCommand<int>(DEVICE_DOWNLOAD_CONNECTION_TIMEOUT,
                                                                                                       int.Parse,
                                                                                                       x => x.ToString());

            /// <summary>
            /// The key is "device.friendly_name", distinct from Bluetooth.FriendlyName's
            /// "bluetooth.friendly_name".
            /// </summary>
            public IGetVarSetVarCommand<string> FriendlyName => new GetVarSetVarCommand<string>(DEVICE_FRIENDLY_NAME,
                                                                                                x => x,
                                                                                                x => x);

            /// <summary>
            /// Read-only and kept as text, with no conversion to a time span.
            /// </summary>
            public IGetVarCommand<string> Uptime => new GetVarCommand<string>(DEVICE_UPTIME,
                                                                              x => x);

            public IGetVarSetVarCommand<string> UniqueId => new GetVarSetVarCommand<string>(DEVICE_UNIQUE_ID,
                                                                                            x => x,
                                                                                            x => x);

            #endregion IGetVarSetVarCommands

            #region lookup tables

            /// <summary>
            /// Five entries, one for each DeviceLanguage member, so writing any declared member
            /// finds a key. Key case is mixed, as the table shows.
            /// </summary>
            private static readonly EnumToStringLookup<DeviceLanguage> _DeviceLanguagesLookup
                = new EnumToStringLookup<DeviceLanguage>
                {
                    { "EPL", DeviceLanguage.Epl },
                    { "ZPL", DeviceLanguage.Zpl },
                    { "epl_zpl", DeviceLanguage.EplZpl },
                    { "opl1", DeviceLanguage.Opl1 },
                    { "line_print", DeviceLanguage.LinePrint },
                };

            /// <summary>
            /// Covers all four RestoreDefaultsCategory members. Only a value cast from an
            /// undeclared number would miss and throw InvalidOperationException.
            /// </summary>
            private static readonly EnumToStringLookup<RestoreDefaultsCategory> _RestoreDefaultsCategoryLookup
                = new EnumToStringLookup<RestoreDefaultsCategory>
                {
                    { "wlan", RestoreDefaultsCategory.Wlan },
                    { "ip", RestoreDefaultsCategory.Ip },
                    { "display", RestoreDefaultsCategory.Display },
                    { "power", RestoreDefaultsCategory.Power },
                };

            /// <summary>
            /// Two lower-case entries matching the two PnpOptionType members.
            /// </summary>
            private static readonly EnumToStringLookup<PnpOptionType> _PnpOptionTypeLookup
                = new EnumToStringLookup<PnpOptionType>
                {
                    { "zpl", PnpOptionType.Zpl },
                    { "epl", PnpOptionType.Epl },
                };

            #endregion lookup tables

            #region type classes

            /// <summary>
            /// A different type from Rtc.Alarm; the enclosing class tells them apart.
            /// </summary>
            public class Alarm
            {
                #region private constants

                private const string DEVICE_ALARM_PAPER = "device.alarm.paper";
                private const string DEVICE_ALARM_COMMAND = "device.alarm.command";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The key is "device.alarm.paper", using the on/off rule.
                /// </summary>
                public IGetVarSetVarCommand<bool> Paper => new GetVarSetVarCommand<bool>(DEVICE_ALARM_PAPER,
                                                                                         x => x == "on",
                                                                                         x => x ? "on" : "off");

                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(DEVICE_ALARM_COMMAND,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Front panel text variables, all kept as raw strings.
            /// </summary>
            public class FrontPanel
            {
                #region private constants

                private const string DEVICE_FRONTPANEL_LINE1 = "device.frontpanel.line1";
                private const string DEVICE_FRONTPANEL_LINE2 = "device.frontpanel.line2";
                private const string DEVICE_FRONTPANEL_XML = "device.frontpanel.xml";
                private const string DEVICE_FRONTPANEL_KEY_PRESS = "device.frontpanel.key_press";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The key is "device.frontpanel.line1"; Line2 uses "device.frontpanel.line2".
                /// </summary>
                public IGetVarSetVarCommand<string> Line1 => new GetVarSetVarCommand<string>(DEVICE_FRONTPANEL_LINE1,
                                                                                             x => x,
                                                                                             x => x);

                public IGetVarSetVarCommand<string> Line2 => new GetVarSetVarCommand<string>(DEVICE_FRONTPANEL_LINE2,
                                                                                             x => x,
                                                                                             x => x);

                /// <summary>
                /// The XML is carried as an opaque string; nothing here parses or validates it.
                /// </summary>
                public IGetVarSetVarCommand<string> Xml => new GetVarSetVarCommand<string>(DEVICE_FRONTPANEL_XML,
                                                                                           x => x,
                                                                                           x => x);

                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Replies map to members through _DeviceLanguagesLookup, not through numeric values.
            /// Reordering the members leaves the command text the same but changes their integer
            /// values.
            /// </summary>
            public enum DeviceLanguage
            {
                Epl,
                Zpl,
                EplZpl,
                Opl1,
                LinePrint,
            }

            /// <summary>
            /// Converted only through _PnpOptionTypeLookup.
            /// </summary>
            public enum PnpOptionType
            {
                Zpl,
                Epl,
            }

            /// <summary>
            /// Converted only through _RestoreDefaultsCategoryLookup, which has an entry for each
            /// member.
            /// </summary>
            public enum RestoreDefaultsCategory
            {
                Wlan,
                Ip,
                Display,
                Power,
            }

            #endregion type classes
        }

        /// <summary>
        /// Display variables: one on/off flag, three integers and free text.
        /// </summary>
        public class Display
        {
            #region private constants

            private const string DISPLAY_BACKLIGHT = "display.backlight";
            private const string DISPLAY_BACKLIGHT_ON_TIME = "display.backlight_on_time";
            private const string DISPLAY_CONTRAST = "display.contrast";
            private const string DISPLAY_COUNTER = "display.counter";
            private const string DISPLAY_FLIP_DISPLAY = "display.flip_display";
            private const string DISPLAY_ICON_CONTRAST = "display.icon_contrast";
            private const string DISPLAY_PRINT = "display.print";
            private const string DISPLAY_TEXT = "display.text";

            #endregion private constants

            #region IGetVarSetVarCommands

            /// <summary>
            /// The property BacklightOn maps to "display.backlight"; "on" reads as true.
            /// </summary>
            public IGetVarSetVarCommand<bool> BacklightOn => new GetVarSetVarCommand<bool>(DISPLAY_BACKLIGHT,
                                                                                            x => x == "on",
                                                                                            x => x ? "on" : "off");

            /// <summary>
            /// Integer both ways; text such as "5s" throws FormatException.
            /// </summary>
            public IGetVarSetVarCommand<int> BacklightOnTime => new GetVarSetVarCommand<int>(DISPLAY_BACKLIGHT_ON_TIME,
                                                                                             int.Parse,
                                                                                             x => x.ToString());

            /// <summary>
            /// Parsed as an int with no range check on the value written.
            /// </summary>
            public IGetVarSetVarCommand<int> Contrast => new GetVarSetVarCommand<int>(DISPLAY_CONTRAST,
                                                                                      int.Parse,
                                                                                      x => x.ToString());

            /// <summary>
            /// Key "display.icon_contrast", integer both ways.
            /// </summary>
            public IGetVarSetVarCommand<int> IconContrast => new GetVarSetVarCommand<int>(DISPLAY_ICON_CONTRAST,
                                                                                          int.Parse,
                                                                                          x => x.ToString());

            /// <summary>
            /// Free text sent unchanged between the quotes.
            /// </summary>
            public IGetVarSetVarCommand<string> Text => new GetVarSetVarCommand<string>(DISPLAY_TEXT,
                                                                                        x => x,
                                                                                        x => x);

            #endregion IGetVarSetVarCommands
        }

        /// <summary>
        /// File actions sent as do commands with one text argument, plus the readable and writable
        /// Failsafe flag.
        /// </summary>
        public class File
        {
            #region private constants

            private const string FILE_APPEND = "file.append";
            private const string FILE_DELETE = "file.delete";
            private const string FILE_DIR = "file.dir";
            private const string FILE_FAILSAFE = "file.failsafe";
            private const string FILE_PRINT = "file.print";
            private const string FILE_RENAME = "file.rename";
            private const string FILE_RUN = "file.run";
            private const string FILE_TYPE = "file.type";

            #endregion private constants

            #region IGetVarSetVarCommands

            /// <summary>
            /// Each text action here passes its argument through unchanged. Delete with "a.txt"
            /// yields ! U1 do "file.delete" "a.txt" plus CR LF.
            /// </summary>
            public IDoCommandWithValue<string> Append => new DoCommandWithValue<string>(FILE_APPEND, 
                                                                                        x => x);

            public IDoCommandWithValue<string> Delete => new DoCommandWithValue<string>(FILE_DELETE,
                                                                                        x => x);

            /// <summary>
            /// Also takes an argument, since it is a DoCommandWithValue; the caller supplies the
            /// text that goes in the second quotes.
            /// </summary>
            public IDoCommandWithValue<string> Dir => new DoCommandWithValue<string>(FILE_DIR, 
                                                                                     x => x);

            /// <summary>
            /// The only readable and writable variable in this class; on/off rule.
            /// </summary>
            public IGetVarSetVarCommand<bool> Failsafe => new GetVarSetVarCommand<bool>(FILE_FAILSAFE,
                                                                                        x => x == "on",
                                                                                        x => x ? "on" : "off");

            public IDoCommandWithValue<string> Print => new DoCommandWithValue<string>(FILE_PRINT,
                                                                                       x => x);

            /// <summary>
            /// One text argument. Any structure the printer expects inside it must be built by the
            /// caller.
            /// </summary>
            public IDoCommandWithValue<string> Rename => new DoCommandWithValue<string>(FILE_RENAME,
                                                                                        x => x);

            /// <summary>
            /// The property Execute maps to the key "file.run".
            /// </summary>
            public IDoCommandWithValue<string> Execute => new DoCommandWithValue<string>(FILE_RUN, 
                                                                                         x => x);

            /// <summary>
            /// The property Type maps to "file.type" and takes one text argument.
            /// </summary>
            public IDoCommandWithValue<string> Type => new DoCommandWithValue<string>(FILE_TYPE, 
                                                                                      x => x);

            #endregion IGetVarSetVarCommands
        }

        /// <summary>
        /// Print head variables: one on/off flag and one read-only enum.
        /// </summary>
        public class Head
        {
            #region private constants

            private const string HEAD_LATCH = "head.latch";
            private const string HEAD_LATCH_CLOSED_FEED = "head.latch_closed_feed";

            #endregion private constants

            #region IGetVarSetVarCommands

            /// <summary>
            /// The property FeedWhenClosed maps to "head.latch_closed_feed", using the on/off rule.
            /// </summary>
            public IGetVarSetVarCommand<bool> FeedWhenClosed => new GetVarSetVarCommand<bool>(HEAD_LATCH_CLOSED_FEED,
                                                                                              x => x == "on",
                                                                                              x => x ? "on" : "off");

            /// <summary>
            /// Parsing goes through EnumHelper.Parse with its flag set to true, not through a
            /// lookup table, so the reply is matched against the LatchStatus member names.
            /// Read-only.
            /// </summary>
            public IGetVarCommand<LatchStatus> Latch => new GetVarCommand<LatchStatus>(HEAD_LATCH,
                                               x => EnumHelper.Parse<LatchStatus>(x, true));

            #endregion IGetVarSetVarCommands

            #region type classes

            /// <summary>
            /// The member names are what EnumHelper.Parse matches replies against, so renaming a
            /// member changes which replies parse.
            /// </summary>
            public enum LatchStatus
            {
                Ok,
                Open,
            }

            #endregion type classes
        }

        public class Input
        {
            #region private constants

            private const string INPUT_CAPTURE = "input.capture";

            #endregion private constants
        }

        /// <summary>
        /// Wired network variables as integers, on/off flags and address strings, with nested
        /// classes for related groups.
        /// </summary>
        public class Ip
        {
            #region private constants

            private const string IP_ADDR = "ip.addr";
            private const string IP_BOOTP_ENABLE = "ip.bootp.enable";
            private const string IP_GATEWAY = "ip.gateway";
            private const string IP_HTTP_ENABLE = "ip.http.enable";
            private const string IP_LPD_ENABLE = "ip.lpd.enable";
            private const string IP_NETMASK = "ip.netmask";
            private const string IP_NETSTAT = "ip.netstat";
            private const string IP_PING_LEN = "ip.ping_len";
            private const string IP_PING_REMOTE = "ip.ping_remote";
            private const string IP_PORT = "ip.port";
            private const string IP_REMOTE = "ip.remote";
            private const string IP_REMOTE_AUTOCONNECT = "ip.remote_autoconnect";
            private const string IP_REMOTE_PORT = "ip.remote_port";
            private const string IP_ROAM_PACKET = "ip.roam_packet";
            private const string IP_SSH_SERVER_ENABLE = "ip.ssh.server.enable";
            private const string IP_TCP_ENABLE = "ip.tcp.enable";
            private const string IP_UDP_ENABLE = "ip.udp.enable";

            #endregion private constants

            #region IGetVarSetVarCommands

            /// <summary>
            /// Integer both ways via int.Parse and int.ToString.
            /// </summary>
            public IGetVarSetVarCommand<int> PingLen => new GetVarSetVarCommand<int>(IP_PING_LEN,
                                                                                     int.Parse,
                                                                                     x => x.ToString());

            /// <summary>
            /// Integer both ways with no port range check: writing 70000 sends "70000".
            /// </summary>
            public IGetVarSetVarCommand<int> Port => new GetVarSetVarCommand<int>(IP_PORT,
                                                                                  int.Parse,
                                                                                  x => x.ToString());

            /// <summary>
            /// The key is "ip.remote_port", parsed as an int.
            /// </summary>
            public IGetVarSetVarCommand<int> RemotePort => new GetVarSetVarCommand<int>(IP_REMOTE_PORT,
                                                                                        int.Parse,
                                                                                        x => x.ToString());

            /// <summary>
            /// The key is "ip.bootp.enable"; only "on" reads as true.
            /// </summary>
            public IGetVarSetVarCommand<bool> BootpEnabled => new GetVarSetVarCommand<bool>(IP_BOOTP_ENABLE,
                                                                                            x => x == "on",
                                                                                            x => x ? "on" : "off");

            /// <summary>
            /// The key is "ip.http.enable", using the on/off rule.
            /// </summary>
            public IGetVarSetVarCommand<bool> HttpEnabled => new GetVarSetVarCommand<bool>(IP_HTTP_ENABLE,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

            public IGetVarSetVarCommand<bool> LpdEnabled => new GetVarSetVarCommand<bool>(IP_LPD_ENABLE,
                                                                                         x => x == "on",
                                                                                         x => x ? "on" : "off");

            /// <summary>
            /// The key is "ip.remote_autoconnect", using the on/off rule.
            /// </summary>
            public IGetVarSetVarCommand<bool> RemoteAutoconnect => new GetVarSetVarCommand<bool>(IP_REMOTE_AUTOCONNECT,
                                                                                                x => x == "on",
                                                                                                x => x ? "on" : "off");

            public IGetVarSetVarCommand<bool> RoamPacket => new GetVarSetVarCommand<bool>(IP_ROAM_PACKET,
                                                                                          x => x == "on",
                                                                                          x => x ? "on" : "off");

            /// <summary>
            /// The property ServerEnabled maps to the key "ip.ssh.server.enable".
            /// </summary>
            public IGetVarSetVarCommand<bool> ServerEnabled => new GetVarSetVarCommand<bool>(IP_SSH_SERVER_ENABLE,
                                                                                             x => x == "on",
                                                                                             x => x ? "on" : "off");

            /// <summary>
            /// The key is "ip.tcp.enable"; UdpEnabled below uses "ip.udp.enable".
            /// </summary>
            public IGetVarSetVarCommand<bool> TcpEnabled => new GetVarSetVarCommand<bool>(IP_TCP_ENABLE,
                                                                                          x => x == "on",
                                                                                          x => x ? "on" : "off");

            public IGetVarSetVarCommand<bool> UdpEnabled => new GetVarSetVarCommand<bool>(IP_UDP_ENABLE,
                                                                                          x => x == "on",
                                                                                          x => x ? "on" : "off");

            /// <summary>
            /// Kept as text both ways; nothing parses it into an address type or checks its form.
            /// </summary>
            public IGetVarSetVarCommand<string> Address => new GetVarSetVarCommand<string>(IP_ADDR,
                                                                                           x => x,
                                                                                           x => x);

            /// <summary>
            /// Gateway text passed through unchanged.
            /// </summary>
            public IGetVarSetVarCommand<string> Gateway => new GetVarSetVarCommand<string>(IP_GATEWAY,
                                                                                           x => x,
                                                                                           x => x);

            /// <summary>
            /// Netmask text with no validation.
            /// </summary>
            public IGetVarSetVarCommand<string> Netmask => new GetVarSetVarCommand<string>(IP_NETMASK,
                                                                                           x => x,
                                                                                           x => x);

            #endregion IGetVarSetVarCommands

            #region type classes

            /// <summary>
            /// A nested group for "ip.dhcp" variables, with its own nested Lease, Cid and Option12
            /// classes.
            /// </summary>
            public class Dhcp
            {
                #region private constants

                private const string IP_DHCP_CACHE_IP = "ip.dhcp.cache_ip";
                private const string IP_DHCP_ENABLE = "ip.dhcp.enable";
                private const string IP_DHCP_REQUEST_TIMEOUT = "ip.dhcp.request_timeout";
                private const string IP_DHCP_REQUESTS_PER_SESSION = "ip.dhcp.requests_per_session";
                private const string IP_DHCP_SESSION_INTERVAL = "ip.dhcp.session_interval";
                private const string IP_DHCP_USER_CLASS_ID = "ip.dhcp.user_class_id";
                private const string IP_DHCP_VENDOR_CLASS_ID = "ip.dhcp.vendor_class_id";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The key is "ip.dhcp.cache_ip", using the on/off rule.
                /// </summary>
                public IGetVarSetVarCommand<bool> CacheIp => new GetVarSetVarCommand<bool>(IP_DHCP_CACHE_IP,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

                /// <summary>
                /// The property Enabled maps to "ip.dhcp.enable".
                /// </summary>
                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(IP_DHCP_ENABLE,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

                /// <summary>
                /// Integer both ways. An empty reply throws FormatException from int.Parse.
                /// </summary>
                public IGetVarSetVarCommand<int> RequestTimeout => new GetVarSetVarCommand<int>(IP_DHCP_REQUEST_TIMEOUT,
                                                                                                int.Parse,
                                                                                                x => x.ToString());

                /// <summary>
                /// The key is "ip.dhcp.requests_per_session", parsed as an int.
                /// </summary>
                public IGetVarSetVarCommand<int> RequestsPerSession => new GetVarSetVarCommand<int>(IP_DHCP_REQUESTS_PER_SESSION,
                                                                                                    int.Parse,
                                                                                                    x => x.ToString());

                /// <summary>
                /// Integer both ways.
                /// </summary>
                public IGetVarSetVarCommand<int> SessionInterval => new GetVarSetVarCommand<int>(IP_DHCP_SESSION_INTERVAL,
                                                                                                 int.Parse,
                                                                                                 x => x.ToString());

                /// <summary>
                /// Class id text passed through unchanged both ways.
                /// </summary>
                public IGetVarSetVarCommand<string> UserClassId => new GetVarSetVarCommand<string>(IP_DHCP_USER_CLASS_ID,
                                                                                                   x => x,
                                                                                                   x => x);

                /// <summary>
                /// Key "ip.dhcp.vendor_class_id", text both ways.
                /// </summary>
                public IGetVarSetVarCommand<string> VendorClassId => new GetVarSetVarCommand<string>(IP_DHCP_VENDOR_CLASS_ID,
                                                                                                     x => x,
                                                                                                     x => x);

                #endregion IGetVarSetVarCommands

                #region type classes

                /// <summary>
                /// Lease variables under "ip.dhcp.lease": four integers and a server string.
                /// </summary>
                public class Lease
                {
                    #region private constants

                    private const string IP_DHCP_LEASE_LAST_ATTEMPT = "ip.dhcp.lease.last_attempt";
                    private const string IP_DHCP_LEASE_LENGTH = "ip.dhcp.lease.length";
                    private const string IP_DHCP_LEASE_REQUESTED_LENGTH = "ip.dhcp.lease.requested_length";
                    private const string IP_DHCP_LEASE_SERVER = "ip.dhcp.lease.server";
                    private const string IP_DHCP_LEASE_TIME_LEFT = "ip.dhcp.lease.time_left";

                    #endregion private constants

                    #region IGetVarSetVarCommands

                    /// <summary>
                    /// Kept as an int, not a time. A reply larger than int.MaxValue throws
                    /// OverflowException.
                    /// </summary>
                    public IGetVarSetVarCommand<int> LastAttempt => new GetVarSetVarCommand<int>(IP_DHCP_LEASE_LAST_ATTEMPT,
                                                                                                 int.Parse,
                                                                                                 x => x.ToString());

                    /// <summary>
                    /// Integer both ways.
                    /// </summary>
                    public IGetVarSetVarCommand<int> Length => new GetVarSetVarCommand<int>(IP_DHCP_LEASE_LENGTH,
                                                                                            int.Parse,
                                                                                            x => x.ToString());

                    /// <summary>
                    /// The key is "ip.dhcp.lease.requested_length", an integer.
                    /// </summary>
                    public IGetVarSetVarCommand<int> RequestedLength => new GetVarSetVarCommand<int>(IP_DHCP_LEASE_REQUESTED_LENGTH,
                                                                                                     int.Parse,
                                                                                                     x => x.ToString());

                    /// <summary>
                    /// Server text passed through unchanged.
                    /// </summary>
                    public IGetVarSetVarCommand<string> Server => new GetVarSetVarCommand<string>(IP_DHCP_LEASE_SERVER,
                                                                                                  x => x,
                                                                                                  x => x);

                    /// <summary>
                    /// Integer both ways; int.Parse accepts a leading minus sign.
                    /// </summary>
                    public IGetVarSetVarCommand<int> TimeLeft => new GetVarSetVarCommand<int>(IP_DHCP_LEASE_TIME_LEFT,
                                                                                              int.Parse,
                                                                                              x => x.ToString());

                    #endregion IGetVarSetVarCommands
                }

                /// <summary>
                /// Client-id variables: an integer type plus prefix and value strings.
                /// </summary>
                public class Cid
                {
                    #region private constants

                    private const string IP_DHCP_CID_PREFIX = "ip.dhcp.cid_prefix";
                    private const string IP_DHCP_CID_TYPE = "ip.dhcp.cid_type";
                    private const string IP_DHCP_CID_VALUE = "ip.dhcp.cid_value";

                    #endregion private constants

                    #region IGetVarSetVarCommands

                    /// <summary>
                    /// Parsed as an int, unlike Prefix and Value, which stay as text.
                    /// </summary>
                    public IGetVarSetVarCommand<int> Type => new GetVarSetVarCommand<int>(IP_DHCP_CID_TYPE,
                                                                                          int.Parse,
                                                                                          x => x.ToString());

                    /// <summary>
                    /// Prefix text passed through unchanged.
                    /// </summary>
                    public IGetVarSetVarCommand<string> Prefix => new GetVarSetVarCommand<string>(IP_DHCP_CID_PREFIX,
                                                                                                  x => x,
                                                                                                  x => x);

                    public IGetVarSetVarCommand<string> Value => new GetVarSetVarCommand<string>(IP_DHCP_CID_VALUE,
                                                                                                 x => x,
                                                                                                 x => x);

                    #endregion IGetVarSetVarCommands
                }

                /// <summary>
                /// Option12 variables: an on/off flag, a format string and a value string.
                /// </summary>
                public class Option12
                {
                    #region private constants

                    private const string IP_DHCP_OPTION12 = "ip.dhcp.option12";
                    private const string IP_DHCP_OPTION12_FORMAT = "ip.dhcp.option12_format";
                    private const string IP_DHCP_OPTION12_VALUE = "ip.dhcp.option12_value";

                    #endregion private constants

                    #region IGetVarSetVarCommands

                    /// <summary>
                    /// The property Enabled maps to the key "ip.dhcp.option12" itself.
                    /// </summary>
                    public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(IP_DHCP_OPTION12,
                                                                                               x => x == "on",
                                                                                               x => x ? "on" : "off");

                    /// <summary>
                    /// The format text is passed through unchanged; nothing here interprets it.
                    /// </summary>
                    public IGetVarSetVarCommand<string> Format => new GetVarSetVarCommand<string>(IP_DHCP_OPTION12_FORMAT,
                                                                                                  x => x,
                                                                                                  x => x);

                    public IGetVarSetVarCommand<string> Value => new GetVarSetVarCommand<string>(IP_DHCP_OPTION12_VALUE,
                                                                                                 x => x,
                                                                                                 x => x);

                    #endregion IGetVarSetVarCommands
                }

                #endregion type classes
            }

            /// <summary>
            /// Discovery settings: one on/off flag and one integer port.
            /// </summary>
            public class Discovery
            {
                #region private constants

                private const string IP_DISCOVERY_ENABLE = "ip.discovery.enable";
                private const string IP_DISCOVERY_PORT = "ip.discovery.port";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The key is "ip.discovery.enable", using the on/off rule.
                /// </summary>
                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(IP_DISCOVERY_ENABLE, 
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

                /// <summary>
                /// The key is "ip.discovery.port", an integer.
                /// </summary>
                public IGetVarSetVarCommand<int> Port => new GetVarSetVarCommand<int>(IP_DISCOVERY_PORT,
                                                                                      int.Parse,
                                                                                      x => x.ToString());

                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Dns variables, both kept as raw text.
            /// </summary>
            public class Dns
            {
                #region private constants

                private const string IP_DNS_DOMAIN = "ip.dns.domain";
                private const string IP_DNS_SERVERS = "ip.dns.servers";

                #endregion private constants

                #region IGetVarSetVarCommands

                public IGetVarSetVarCommand<string> Domain => new GetVarSetVarCommand<string>(IP_DNS_DOMAIN,
                                                                                              x => x,
                                                                                              x => x);

                /// <summary>
                /// A reply listing several servers stays one string; nothing here splits it.
                /// </summary>
                public IGetVarSetVarCommand<string> Servers => new GetVarSetVarCommand<string>(IP_DNS_SERVERS,
                                                                                               x => x,
                                                                                               x => x);

                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Two on/off flags for the "ip.ftp" variables.
            /// </summary>
            public class Ftp
            {
                #region private constants

                private const string IP_FTP_ENABLE = "ip.ftp.enable";
                private const string IP_FTP_EXECUTE_FILE = "ip.ftp.execute_file";

                #endregion private constants

                #region IGetVarSetVarCommands

                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(IP_FTP_ENABLE,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

                /// <summary>
                /// Read and written as on/off, like Enabled.
                /// </summary>
                public IGetVarSetVarCommand<bool> ExecuteFile => new GetVarSetVarCommand<bool>(IP_FTP_EXECUTE_FILE,
                                                                                               x => x == "on",
                                                                                               x => x ? "on" : "off");

                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// An on/off flag and a raw rules string.
            /// </summary>
            public class IpSec
            {
                #region private constants

                private const string IP_IPSEC_ENABLE = "ip.ipsec.enable";
                private const string IP_IPSEC_RULES = "ip.ipsec.rules";

                #endregion private constants

                #region IGetVarSetVarCommands

                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(IP_IPSEC_ENABLE,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

                /// <summary>
                /// The rules stay opaque text in both directions.
                /// </summary>
                public IGetVarSetVarCommand<string> Rules => new GetVarSetVarCommand<string>(IP_IPSEC_RULES,
                                                                                             x => x,
                                                                                             x => x);

                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Mirror variables: on/off flags, integers and text fields, with a nested Feedback
            /// group.
            /// </summary>
            public class Mirror
            {
                #region private constants

                private const string IP_MIRROR_AUTO = "ip.mirror.auto";
                private const string IP_MIRROR_ERROR_RETRY = "ip.mirror.error_retry";
                private const string IP_MIRROR_FETCH = "ip.mirror.fetch";
                private const string IP_MIRROR_FILE_FAILSAFE = "ip.mirror.file_failsafe";
                private const string IP_MIRROR_FREQ = "ip.mirror.freq";
                private const string IP_MIRROR_FREQ_HOURS = "ip.mirror.freq_hours";
                private const string IP_MIRROR_LAST_ERROR = "ip.mirror.last_error";
                private const string IP_MIRROR_LAST_TIME = "ip.mirror.last_time";
                private const string IP_MIRROR_MODE = "ip.mirror.mode";
                private const string IP_MIRROR_PASSWORD = "ip.mirror.password";
                private const string IP_MIRROR_PATH = "ip.mirror.path";
                private const string IP_MIRROR_SERVER = "ip.mirror.server";
                private const string IP_MIRROR_SUCCESS = "ip.mirror.success";
                private const string IP_MIRROR_SUCCESS_TIME = "ip.mirror.success_time";
                private const string IP_MIRROR_USERNAME = "ip.mirror.username";
                private const string IP_MIRROR_VERSION = "ip.mirror.version";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The key is "ip.mirror.auto", using the on/off rule.
                /// </summary>
                public IGetVarSetVarCommand<bool> Auto => new GetVarSetVarCommand<bool>(IP_MIRROR_AUTO,
                                                                                        x => x == "on",
                                                                                        x => x ? "on" : "off");

                /// <summary>
                /// The key is "ip.mirror.file_failsafe", using the on/off rule.
                /// </summary>
                public IGetVarSetVarCommand<bool> FileFailsafe => new GetVarSetVarCommand<bool>(IP_MIRROR_FILE_FAILSAFE,
                                                                                                x => x == "on",
                                                                                                x => x ? "on" : "off");

                /// <summary>
                /// Integer both ways.
                /// </summary>
                public IGetVarSetVarCommand<int> ErrorRetry => new GetVarSetVarCommand<int>(IP_MIRROR_ERROR_RETRY,
                                                                                            int.Parse,
                                                                                            x => x.ToString());

                /// <summary>
                /// The key is "ip.mirror.freq", an integer; FrequencyHours uses
                /// "ip.mirror.freq_hours".
                /// </summary>
                public IGetVarSetVarCommand<int> Frequency => new GetVarSetVarCommand<int>(IP_MIRROR_FREQ,
                                                                                           int.Parse,
                                                                                           x => x.ToString());

                public IGetVarSetVarCommand<int> FrequencyHours => new GetVarSetVarCommand<int>(IP_MIRROR_FREQ_HOURS,
                                                                                                int.Parse,
                                                                                                x => x.ToString());

                /// <summary>
                /// Kept as an int, not a DateTime, so the reply must be all digits after optional
                /// whitespace and sign.
                /// </summary>
                public IGetVarSetVarCommand<int> LastTime => new GetVarSetVarCommand<int>(IP_MIRROR_LAST_TIME,
                                                                                          int.Parse,
                                                                                          x => x.ToString());

                /// <summary>
                /// Text passed through unchanged in both directions.
                /// </summary>
                public IGetVarSetVarCommand<string> Password => new GetVarSetVarCommand<string>(IP_MIRROR_PASSWORD,
                                                                                                x => x,
                                                                                                x => x);

                /// <summary>
                /// Path text passed through unchanged.
                /// </summary>
                public IGetVarSetVarCommand<string> Path => new GetVarSetVarCommand<string>(IP_MIRROR_PATH,
                                                                                            x => x,
                                                                                            x => x);

                /// <summary>
                /// Server text, with no address parsing.
                /// </summary>
                public IGetVarSetVarCommand<string> Server => new GetVarSetVarCommand<string>(IP_MIRROR_SERVER,
                                                                                              x => x,
                                                                                              x => x);

                public IGetVarSetVarCommand<string> Username => new GetVarSetVarCommand<string>(IP_MIRROR_USERNAME,
                                                                                                x => x,
                                                                                                x => x);

                /// <summary>
                /// Version text kept as is.
                /// </summary>
                public IGetVarSetVarCommand<string> Version => new GetVarSetVarCommand<string>(IP_MIRROR_VERSION,
                                                                                               x => x,
                                                                                               x => x);
                #endregion IGetVarSetVarCommands

                #region type classes

                /// <summary>
                /// Feedback variables under "ip.mirror.feedback".
                /// </summary>
                public class Feedback
                {
                    #region private constants

                    private const string IP_MIRROR_FEEDBACK_AUTO = "ip.mirror.feedback.auto";
                    private const string IP_MIRROR_FEEDBACK_FREQ = "ip.mirror.feedback.freq";
                    private const string IP_MIRROR_FEEDBACK_PATH = "ip.mirror.feedback.path";
                    private const string IP_MIRROR_FEEDBACK_SIZE = "ip.mirror.feedback.size";
                    #endregion private constants

                    #region IGetVarSetVarCommands

                    /// <summary>
                    /// The key is "ip.mirror.feedback.auto", using the on/off rule.
                    /// </summary>
                    public IGetVarSetVarCommand<bool> Auto => new GetVarSetVarCommand<bool>(IP_MIRROR_FEEDBACK_AUTO,
                                                                                            x => x == "on",
                                                                                            x => x ? "on" : "off");

                    /// <summary>
                    /// Integer both ways.
                    /// </summary>
                    public IGetVarSetVarCommand<int> Frequency => new GetVarSetVarCommand<int>(IP_MIRROR_FEEDBACK_FREQ,
                                                                                               int.Parse,
                                                                                               x => x.ToString());

                    /// <summary>
                    /// The key is "ip.mirror.feedback.size", an integer.
                    /// </summary>
                    public IGetVarSetVarCommand<int> Size => new GetVarSetVarCommand<int>(IP_MIRROR_FEEDBACK_SIZE,
                                                                                          int.Parse,
                                                                                          x => x.ToString());

                    /// <summary>
                    /// Path text passed through unchanged.
                    /// </summary>
                    public IGetVarSetVarCommand<string> Path => new GetVarSetVarCommand<string>(IP_MIRROR_FEEDBACK_PATH,
                                                                                                x => x,
                                                                                                x => x);
                    #endregion IGetVarSetVarCommands
                }

                #endregion type classes
            }

            /// <summary>
            /// Pop3 variables: six on/off flags, an integer poll value and three text fields.
            /// </summary>
            public class Pop3
            {
                #region private constants

                private const string IP_POP3_ENABLE = "ip.pop3.enable";
                private const string IP_POP3_PASSWORD = "ip.pop3.password";
                private const string IP_POP3_POLL = "ip.pop3.poll";
                private const string IP_POP3_PRINT_ATTACHMENTS = "ip.pop3.print_attachments";
                private const string IP_POP3_PRINT_BODY = "ip.pop3.print_body";
                private const string IP_POP3_PRINT_HEADERS = "ip.pop3.print_headers";
                private const string IP_POP3_SAVE_ATTACHMENTS = "ip.pop3.save_attachments";
                private const string IP_POP3_SERVER_ADDR = "ip.pop3.server_addr";
                private const string IP_POP3_USERNAME = "ip.pop3.username";
                private const string IP_POP3_VERBOSE_HEADERS = "ip.pop3.verbose_headers";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The property Enabled maps to "ip.pop3.enable".
                /// </summary>
                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(IP_POP3_ENABLE,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

                /// <summary>
                /// The key is "ip.pop3.print_attachments"; only the exact text "on" reads as true.
                /// </summary>
                public IGetVarSetVarCommand<bool> PrintAttachments => new GetVarSetVarCommand<bool>(IP_POP3_PRINT_ATTACHMENTS,
                                                                                                    x => x == "on",
                                                                                                    x => x ? "on" : "off");

                /// <summary>
                /// The key is "ip.pop3.print_body", using the on/off rule.
                /// </summary>
                public IGetVarSetVarCommand<bool> PrintBody => new GetVarSetVarCommand<bool>(IP_POP3_PRINT_BODY,
                                                                                             x => x == "on",
                                                                                             x => x ? "on" : "off");

                public IGetVarSetVarCommand<bool> PrintHeaders => new GetVarSetVarCommand<bool>(IP_POP3_PRINT_HEADERS,
                                                                                                x => x == "on",
                                                                                                x => x ? "on" : "off");

                /// <summary>
                /// The key is "ip.pop3.save_attachments", using the on/off rule.
                /// </summary>
                public IGetVarSetVarCommand<bool> SaveAttachments => new GetVarSetVarCommand<bool>(IP_POP3_SAVE_ATTACHMENTS,
                                                                                                   x => x == "on",
                                                                                                   x => x ? "on" : "off");

                /// <summary>
                /// The key is "ip.pop3.verbose_headers", using the on/off rule.
                /// </summary>
                public IGetVarSetVarCommand<bool> VerboseHeaders => new GetVarSetVarCommand<bool>(IP_POP3_VERBOSE_HEADERS,
                                                                                                  x => x == "on",
                                                                                                  x => x ? "on" : "off");

                /// <summary>
                /// Integer both ways; text such as "5m" throws FormatException.
                /// </summary>
                public IGetVarSetVarCommand<int> Poll => new GetVarSetVarCommand<int>(IP_POP3_POLL,
                                                                                      int.Parse,
                                                                                      x => x.ToString());

                public IGetVarSetVarCommand<string> Password => new GetVarSetVarCommand<string>(IP_POP3_PASSWORD,
                                                                                                x => x,
                                                                                                x => x);

                /// <summary>
                /// The property ServerAddress maps to "ip.pop3.server_addr", as text.
                /// </summary>
                public IGetVarSetVarCommand<string> ServerAddress => new GetVarSetVarCommand<string>(IP_POP3_SERVER_ADDR,
                                                                                                     x => x,
                                                                                                     x => x);

                public IGetVarSetVarCommand<string> Username => new GetVarSetVarCommand<string>(IP_POP3_USERNAME,
                                                                                                x => x,
                                                                                                x => x);
                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Smtp variables: an on/off flag and a server address string.
            /// </summary>
            public class Smtp
            {
                #region private constants

                private const string IP_SMTP_ENABLE = "ip.smtp.enable";
                private const string IP_SMTP_SERVER_ADDR = "ip.smtp.server_addr";

                #endregion private constants

                #region IGetVarSetVarCommands

                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(IP_SMTP_ENABLE,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

                /// <summary>
                /// The key is "ip.smtp.server_addr", with text in both directions.
                /// </summary>
                public IGetVarSetVarCommand<string> ServerAddress => new GetVarSetVarCommand<string>(IP_SMTP_SERVER_ADDR,
                                                                                                     x => x,
                                                                                                     x => x);
                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Snmp variables: three strings and an on/off flag.
            /// </summary>
            public class Snmp
            {
                #region private constants

                private const string IP_SNMP_CREATE_MIB = "ip.snmp.create_mib";
                private const string IP_SNMP_ENABLE = "ip.snmp.enable";
                private const string IP_SNMP_GET_COMMUNITY_NAME = "ip.snmp.get_community_name";
                private const string IP_SNMP_SET_COMMUNITY_NAME = "ip.snmp.set_community_name";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// Kept as a readable and writable string even though its name reads like an
                /// action.
                /// </summary>
                public IGetVarSetVarCommand<string> CreateMib => new GetVarSetVarCommand<string>(IP_SNMP_CREATE_MIB,
                                                                                                 x => x,
                                                                                                 x => x);

                /// <summary>
                /// The key is "ip.snmp.get_community_name"; SetCommunityName uses
                /// "ip.snmp.set_community_name". Both are plain text.
                /// </summary>
                public IGetVarSetVarCommand<string> GetCommunityName => new GetVarSetVarCommand<string>(IP_SNMP_GET_COMMUNITY_NAME,
                                                                                                        x => x,
                                                                                                        x => x);

                public IGetVarSetVarCommand<string> SetCommunityName => new GetVarSetVarCommand<string>(IP_SNMP_SET_COMMUNITY_NAME,
                                                                                                        x => x,
                                                                                                        x => x);

                /// <summary>
                /// The property Enabled maps to "ip.snmp.enable".
                /// </summary>
                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(IP_SNMP_ENABLE,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");
                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Telnet variables; only Enabled is exposed as a command.
            /// </summary>
            public class Telnet
            {
                #region private constants

                private const string IP_TELNET_DISCONNECT = "ip.telnet.disconnect";
                private const string IP_TELNET_ENABLE = "ip.telnet.enable";

                #endregion private constants

                #region IGetVarSetVarCommands

                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(IP_TELNET_ENABLE,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");
                #endregion IGetVarSetVarCommands
            }

            #endregion type classes
        }

        public class Label
        {
            #region private constants

            private const string LABEL_CALCULATE_CRC = "label.calculate_crc";
            private const string LABEL_CRC = "label.crc";
            private const string LABEL_NOPRINT = "label.noprint";
            private const string LABEL_X_MOVE = "label.x_move";
            private const string LABEL_Y_MOVE = "label.y_move";

            #endregion private constants
        }

        /// <summary>
        /// A single integer variable.
        /// </summary>
        public class LinePrint
        {
            #region private constants

            private const string LINE_PRINT_BUFFER_HEIGHT = "line_print.buffer_height";

            #endregion private constants

            #region IGetVarSetVarCommands

            /// <summary>
            /// Integer both ways with no range check on writes.
            /// </summary>
            public IGetVarSetVarCommand<int> BufferHeight => new GetVarSetVarCommand<int>(LINE_PRINT_BUFFER_HEIGHT,
                                                                                          int.Parse,
                                                                                          x => x.ToString());

            #endregion IGetVarSetVarCommands
        }

        /// <summary>
        /// Reboot log variables, all passed through as text.
        /// </summary>
        public class LogReboot
        {
            #region private constants

            private const string LOG_REBOOT_CODE = "log.reboot.code";
            private const string LOG_REBOOT_CODES = "log.reboot.codes";
            private const string LOG_REBOOT_REASON = "log.reboot.reason";
            private const string LOG_REBOOT_REPORT = "log.reboot.report";

            #endregion private constants

            #region IGetVarSetVarCommands

            /// <summary>
            /// Text both ways; numeric-looking codes are not parsed.
            /// </summary>
            public IGetVarSetVarCommand<string> Code => new GetVarSetVarCommand<string>(LOG_REBOOT_CODE,
                                                                                        x => x,
                                                                                        x => x);

            public IGetVarSetVarCommand<string> Codes => new GetVarSetVarCommand<string>(LOG_REBOOT_CODES,
                                                                                         x => x,
                                                                                         x => x);

            /// <summary>
            /// The reason stays as raw text.
            /// </summary>
            public IGetVarSetVarCommand<string> Reason => new GetVarSetVarCommand<string>(LOG_REBOOT_REASON,
                                                                                          x => x,
                                                                                          x => x);

            public IGetVarSetVarCommand<string> Report => new GetVarSetVarCommand<string>(LOG_REBOOT_REPORT,
                                                                                          x => x,
                                                                                          x => x);

            #endregion IGetVarSetVarCommands
        }

        /// <summary>
        /// Media variables: six integers and a read-only enum status, with nested MeasuredLabel and
        /// WidthSense groups.
        /// </summary>
        public class Media
        {
            #region private constants

            private const string MEDIA_EOF_ADVANCE_ADJUST = "media.eof_advance_adjust";
            private const string MEDIA_FEED_LENGTH = "media.feed_length";
            private const string MEDIA_MEASURE_LABEL = "media.measure_label";
            private const string MEDIA_SPEED = "media.speed";
            private const string MEDIA_PRESENT_ADJUST = "media.present_adjust";
            private const string MEDIA_SENSE_MODE = "media.sense_mode";
            private const string MEDIA_STATUS = "media.status";
            private const string MEDIA_TOF = "media.tof";
            private const string MEDIA_TYPE = "media.type";

            #endregion private constants

            #region IGetVarSetVarCommands

            /// <summary>
            /// Integer both ways; int.Parse accepts a leading sign, so "-5" reads as -5.
            /// </summary>
            public IGetVarSetVarCommand<int> EofAdvanceAdjust => new GetVarSetVarCommand<int>(MEDIA_EOF_ADVANCE_ADJUST,
                                                                                              int.Parse,
                                                                                              x => x.ToString());

            /// <summary>
            /// The key is "media.feed_length", an integer.
            /// </summary>
            public IGetVarSetVarCommand<int> FeedLength => new GetVarSetVarCommand<int>(MEDIA_FEED_LENGTH,
                                                                                        int.Parse,
                                                                                        x => x.ToString());

            /// <summary>
            /// The key is "media.measure_label", read and written as an int.
            /// </summary>
            public IGetVarSetVarCommand<int> MeasureLabel => new GetVarSetVarCommand<int>(MEDIA_MEASURE_LABEL,
                                                                                          int.Parse,
                                                                                          x => x.ToString());

            /// <summary>
            /// Integer both ways.
            /// </summary>
            public IGetVarSetVarCommand<int> Speed => new GetVarSetVarCommand<int>(MEDIA_SPEED,
                                                                                   int.Parse,
                                                                                   x => x.ToString());

            public IGetVarSetVarCommand<int> PresentAdjust => new GetVarSetVarCommand<int>(MEDIA_PRESENT_ADJUST,
                                                                                           int.Parse,
                                                                                           x => x.ToString());

            /// <summary>
            /// The property TopOfForm maps to the key "media.tof".
            /// </summary>
            public IGetVarSetVarCommand<int> TopOfForm => new GetVarSetVarCommand<int>(MEDIA_TOF,
                                                                                       int.Parse,
                                                                                       x => x.ToString());

            /// <summary>
            /// Read-only, parsed by EnumHelper.Parse against the MediaStatus member names with its
            /// flag set to true.
            /// </summary>
            public IGetVarCommand<MediaStatus> Status => new GetVarCommand<MediaStatus>(MEDIA_STATUS,
                                                                                        x => EnumHelper.Parse<MediaStatus>(x, true));
            #endregion IGetVarSetVarCommands

            #region type classes

            /// <summary>
            /// Label height statistics under "media.measured_lbl_height", all parsed as ints.
            /// </summary>
            public class MeasuredLabel
            {
                #region private constants

                private const string MEDIA_MEASURED_LBL_HEIGHT_AVG = "media.measured_lbl_height.avg";
                private const string MEDIA_MEASURED_LBL_HEIGHT_MAX = "media.measured_lbl_height.max";
                private const string MEDIA_MEASURED_LBL_HEIGHT_MIN = "media.measured_lbl_height.min";
                private const string MEDIA_MEASURED_LBL_HEIGHT_STD_DEV = "media.measured_lbl_height.std_dev";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// An int parse, so a reply with a decimal point, such as "1.5", throws
                /// FormatException.
                /// </summary>
                public IGetVarSetVarCommand<int> Average => new GetVarSetVarCommand<int>(MEDIA_MEASURED_LBL_HEIGHT_AVG,
                                                                                         int.Parse,
                                                                                         x => x.ToString());

                public IGetVarSetVarCommand<int> Max => new GetVarSetVarCommand<int>(MEDIA_MEASURED_LBL_HEIGHT_MAX,
                                                                                     int.Parse,
                                                                                     x => x.ToString());

                public IGetVarSetVarCommand<int> Min => new GetVarSetVarCommand<int>(MEDIA_MEASURED_LBL_HEIGHT_MIN,
                                                                                     int.Parse,
                                                                                     x => x.ToString());

                /// <summary>
                /// Also an int: a fractional deviation in the reply would fail to parse.
                /// </summary>
                public IGetVarSetVarCommand<int> StandardDeviation => new GetVarSetVarCommand<int>(MEDIA_MEASURED_LBL_HEIGHT_STD_DEV,
                                                                                                   int.Parse,
                                                                                                   x => x.ToString());

                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Width sensing: an on/off flag, plus read-only width readings in four units.
            /// </summary>
            public class WidthSense
            {
                #region private constants

                private const string MEDIA_WIDTH_SENSE_ENABLE = "media.width_sense.enable";
                private const string MEDIA_WIDTH_SENSE_IN_CM = "media.width_sense.in_cm";
                private const string MEDIA_WIDTH_SENSE_IN_DOTS = "media.width_sense.in_dots";
                private const string MEDIA_WIDTH_SENSE_IN_INCHES = "media.width_sense.in_inches";
                private const string MEDIA_WIDTH_SENSE_IN_MM = "media.width_sense.in_mm";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The key is "media.width_sense.enable", using the on/off rule.
                /// </summary>
                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(MEDIA_WIDTH_SENSE_ENABLE,
                                                                                            x => x == "on",
                                                                                            x => x ? "on" : "off");

                /// <summary>
                /// float.Parse uses the invariant culture, so "5.4" reads as 5.4 whatever the
                /// current culture is.
                /// </summary>
                public IGetVarCommand<float> Cm => new GetVarCommand<float>(MEDIA_WIDTH_SENSE_IN_CM,
                                                                            x => float.Parse(x, CultureInfo.InvariantCulture));

                /// <summary>
                /// Dots use int.Parse in the current culture, unlike the float readings. "812"
                /// reads as 812, while "812.0" throws.
                /// </summary>
                public IGetVarCommand<int> Dots => new GetVarCommand<int>(MEDIA_WIDTH_SENSE_IN_DOTS,
                                                                          int.Parse);

                /// <summary>
                /// Default float styles also accept a thousands separator, so "1,234.5" reads as
                /// 1234.5.
                /// </summary>
                public IGetVarCommand<float> Inches => new GetVarCommand<float>(MEDIA_WIDTH_SENSE_IN_INCHES,
                                                                                x => float.Parse(x, CultureInfo.InvariantCulture));

                /// <summary>
                /// The key is "media.width_sense.in_mm", read-only.
                /// </summary>
                public IGetVarCommand<float> Mm => new GetVarCommand<float>(MEDIA_WIDTH_SENSE_IN_MM,
                                                                            x => float.Parse(x, CultureInfo.InvariantCulture));
                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Its member names are the text EnumHelper.Parse matches in Status replies.
            /// </summary>
            public enum MediaStatus
            {
                Ok,
                Out,
            }

            #endregion type classes
        }

        /// <summary>
        /// Holds the nested Flash and Ram groups, whose getvar properties return raw text.
        /// </summary>
        public class Memory
        {
            #region private constants

            private const string MEMORY_CLEAR = "memory.clear";

            #endregion private constants

            #region type classes

            /// <summary>
            /// Flash figures are read-only and kept as strings.
            /// </summary>
            public class Flash
            {
                #region private constants

                private const string MEMORY_FLASH_FREE = "memory.flash_free";
                private const string MEMORY_FLASH_SIZE = "memory.flash_size";

                #endregion private constants

                #region IGetVarCommands

                /// <summary>
                /// Returned unparsed, so any unit suffix in the reply stays in the string.
                /// </summary>
                public IGetVarCommand<string> Free => new GetVarCommand<string>(MEMORY_FLASH_FREE,
                                                                                x => x);

                public IGetVarCommand<string> Size => new GetVarCommand<string>(MEMORY_FLASH_SIZE,
                                                                                x => x);
                #endregion IGetVarCommands
            }

            /// <summary>
            /// Ram figures, read-only strings.
            /// </summary>
            public class Ram
            {
                #region private constants

                private const string MEMORY_RAM_FREE = "memory.ram_free";
                private const string MEMORY_RAM_SIZE = "memory.ram_size";

                #endregion private constants

                #region IGetVarCommands

                public IGetVarCommand<string> Free => new GetVarCommand<string>(MEMORY_RAM_FREE,
                                                                                x => x);

                /// <summary>
                /// The key is "memory.ram_size", with the reply passed through unchanged.
                /// </summary>
                public IGetVarCommand<string> Size => new GetVarCommand<string>(MEMORY_RAM_SIZE,
                                                                                x =>x);
                #endregion IGetVarCommands
            }

            #endregion type classes
        }

        public class Motor
        {
            #region private constants

            private const string MOTOR_DIRECTION = "motor.direction";

            #endregion private constants
        }

        public class NetManage
        {
            #region private constants

            private const string NETMANAGE_ERROR_CODE = "netmanage.error_code";
            private const string NETMANAGE_STATE_CODE = "netmanage.state_code";
            private const string NETMANAGE_STATUS_CODE = "netmanage.status_code";
            private const string NETMANAGE_TYPE = "netmanage.type";

            #endregion private constants

            #region type classes

            /// <summary>
            /// Avalanche variables: five on/off flags, seven integers and three address-like
            /// strings, plus a nested TextMessage group.
            /// </summary>
            public class Avalanche
            {
                #region private constants

                private const string NETMANAGE_AVALANCHE_AGENT_ADDR = "netmanage.avalanche.agent_addr";
                private const string NETMANAGE_AVALANCHE_AGENT_AUTH = "netmanage.avalanche.agent_auth";
                private const string NETMANAGE_AVALANCHE_AVAILABLE_AGENT = "netmanage.avalanche.available_agent";
                private const string NETMANAGE_AVALANCHE_AVAILABLE_PORT = "netmanage.avalanche.available_port";
                private const string NETMANAGE_AVALANCHE_BLOCKING_OPT = "netmanage.avalanche.blocking_opt";
                private const string NETMANAGE_AVALANCHE_ENCRYPTION_TYPE = "netmanage.avalanche.encryption_type";
                private const string NETMANAGE_AVALANCHE_INTERVAL = "netmanage.avalanche.interval";
                private const string NETMANAGE_AVALANCHE_INTERVAL_UPDATE = "netmanage.avalanche.interval_update";
                private const string NETMANAGE_AVALANCHE_MODEL_NAME = "netmanage.avalanche.model_name";
                private const string NETMANAGE_AVALANCHE_REALTIME_UPDATE_INT = "netmanage.avalanche.realtime_update_int";
                private const string NETMANAGE_AVALANCHE_SECONDARY_AGENT_ADDR = "netmanage.avalanche.secondary_agent_addr";
                private const string NETMANAGE_AVALANCHE_SET_PROPERTY = "netmanage.avalanche.set_property";
                private const string NETMANAGE_AVALANCHE_STARTUP_UPDATE = "netmanage.avalanche.startup_update";
                private const string NETMANAGE_AVALANCHE_TCP_CONNECTION_TIMEOUT = "netmanage.avalanche.tcp_connection_timeout";
                private const string NETMANAGE_AVALANCHE_TERMINAL_ID = "netmanage.avalanche.terminal_id";
                private const string NETMANAGE_AVALANCHE_UDP_TIMEOUT = "netmanage.avalanche.udp_timeout";
                private const string NETMANAGE_AVALANCHE_USER_AUTH = "netmanage.avalanche.user_auth";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The property AgentAuthentication maps to "netmanage.avalanche.agent_auth".
                /// </summary>
                public IGetVarSetVarCommand<bool> AgentAuthentication => new GetVarSetVarCommand<bool>(NETMANAGE_AVALANCHE_AGENT_AUTH,
                                                                                                       x => x == "on",
                                                                                                       x => x ? "on" : "off");

                /// <summary>
                /// The key is "netmanage.avalanche.blocking_opt", using the on/off rule.
                /// </summary>
                public IGetVarSetVarCommand<bool> BlockingOption => new GetVarSetVarCommand<bool>(NETMANAGE_AVALANCHE_BLOCKING_OPT,
                                                                                                  x => x == "on",
                                                                                                  x => x ? "on" : "off");

                /// <summary>
                /// The key is "netmanage.avalanche.interval_update", using the on/off rule.
                /// </summary>
                public IGetVarSetVarCommand<bool> IntervalUpdate => new GetVarSetVarCommand<bool>(NETMANAGE_AVALANCHE_INTERVAL_UPDATE,
                                                                                                  x => x == "on",
                                                                                                  x => x ? "on" : "off");

                public IGetVarSetVarCommand<bool> StartupUpdate => new GetVarSetVarCommand<bool>(NETMANAGE_AVALANCHE_STARTUP_UPDATE,
                                                                                                 x => x == "on",
                                                                                                 x => x ? "on" : "off");

                /// <summary>
                /// The property UserAuthenticate maps to "netmanage.avalanche.user_auth".
                /// </summary>
                public IGetVarSetVarCommand<bool> UserAuthenticate => new GetVarSetVarCommand<bool>(NETMANAGE_AVALANCHE_USER_AUTH,
                                                                                                    x => x == "on",
                                                                                                    x => x ? "on" : "off");

                /// <summary>
                /// Integer both ways.
                /// </summary>
                public IGetVarSetVarCommand<int> AvailablePort => new GetVarSetVarCommand<int>(NETMANAGE_AVALANCHE_AVAILABLE_PORT,
                                                                                               int.Parse,
                                                                                               x => x.ToString());

                /// <summary>
                /// Kept as an int code; nothing maps it to named types.
                /// </summary>
                public IGetVarSetVarCommand<int> EncryptionType => new GetVarSetVarCommand<int>(NETMANAGE_AVALANCHE_ENCRYPTION_TYPE,
                                                                                                int.Parse,
                                                                                                x => x.ToString());

                public IGetVarSetVarCommand<int> Interval => new GetVarSetVarCommand<int>(NETMANAGE_AVALANCHE_INTERVAL,
                                                                                          int.Parse,
                                                                                          x => x.ToString());

                /// <summary>
                /// The key is "netmanage.avalanche.realtime_update_int", an integer.
                /// </summary>
                public IGetVarSetVarCommand<int> RealtimeUpdateInt => new GetVarSetVarCommand<int>(NETMANAGE_AVALANCHE_REALTIME_UPDATE_INT,
                                                                                                   int.Parse,
                                                                                                   x => x.ToString());

                /// <summary>
                /// Integer both ways.
                /// </summary>
                public IGetVarSetVarCommand<int> TcpConnectionTimeout => new GetVarSetVarCommand<int>(NETMANAGE_AVALANCHE_TCP_CONNECTION_TIMEOUT,
                                                                                                      int.Parse,
                                                                                                      x => x.ToString());

                /// <summary>
                /// Parsed as an int, so an id beyond the int range throws OverflowException.
                /// </summary>
                public IGetVarSetVarCommand<int> TerminalId => new GetVarSetVarCommand<int>(NETMANAGE_AVALANCHE_TERMINAL_ID,
                                                                                            int.Parse,
                                                                                            x => x.ToString());

                /// <summary>
                /// The key is "netmanage.avalanche.udp_timeout", an integer.
                /// </summary>
                public IGetVarSetVarCommand<int> UdpTimeout => new GetVarSetVarCommand<int>(NETMANAGE_AVALANCHE_UDP_TIMEOUT,
                                                                                            int.Parse,
                                                                                            x => x.ToString());

                /// <summary>
                /// The key is "netmanage.avalanche.agent_addr", text both ways.
                /// </summary>
                public IGetVarSetVarCommand<string> AgentAddress => new GetVarSetVarCommand<string>(NETMANAGE_AVALANCHE_AGENT_ADDR,
                                                                                                    x => x,
                                                                                                    x => x);

                public IGetVarSetVarCommand<string> AvailableAgent => new GetVarSetVarCommand<string>(NETMANAGE_AVALANCHE_AVAILABLE_AGENT,
                                                                                                      x => x,
                                                                                                      x => x);

                /// <summary>
                /// Text both ways, with no address validation.
                /// </summary>
                public IGetVarSetVarCommand<string> SecondaryAgentAddress => new GetVarSetVarCommand<string>(NETMANAGE_AVALANCHE_SECONDARY_AGENT_ADDR,
                                                                                                             x => x,
                                                                                                             x => x);

                #endregion IGetVarSetVarCommands

                #region types

                /// <summary>
                /// Three on/off flags under "netmanage.avalanche.text_msg".
                /// </summary>
                public class TextMessage
                {
                    #region private constants

                    private const string NETMANAGE_AVALANCHE_TEXT_MSG_BEEP = "netmanage.avalanche.text_msg.beep";
                    private const string NETMANAGE_AVALANCHE_TEXT_MSG_DISPLAY = "netmanage.avalanche.text_msg.display";
                    private const string NETMANAGE_AVALANCHE_TEXT_MSG_PRINT = "netmanage.avalanche.text_msg.print";

                    #endregion private constants

                    #region IGetVarSetVarCommands

                    /// <summary>
                    /// Only the exact text "on" reads as true.
                    /// </summary>
                    public IGetVarSetVarCommand<bool> Beep => new GetVarSetVarCommand<bool>(NETMANAGE_AVALANCHE_TEXT_MSG_BEEP,
                                                                                            x => x == "on",
                                                                                            x => x ? "on" : "off");

                    public IGetVarSetVarCommand<bool> Display => new GetVarSetVarCommand<bool>(NETMANAGE_AVALANCHE_TEXT_MSG_DISPLAY,
                                                                                               x => x == "on",
                                                                                               x => x ? "on" : "off");

                    /// <summary>
                    /// The key is "netmanage.avalanche.text_msg.print", using the on/off rule.
                    /// </summary>
                    public IGetVarSetVarCommand<bool> Print => new GetVarSetVarCommand<bool>(NETMANAGE_AVALANCHE_TEXT_MSG_PRINT,
                                                                                              x => x == "on",
                                                                                              x => x ? "on" : "off");

                    #endregion IGetVarSetVarCommands
                }

                #endregion types
            }

            #endregion type classes
        }

        /// <summary>
        /// Counters read and written as ints. Any count above int.MaxValue makes int.Parse throw
        /// OverflowException.
        /// </summary>
        public class Odometer
        {
            #region private constants

            private const string ODO = "odo";
            private const string ODOMETER_LATCH_OPEN_COUNT = "odometer.latch_open_count";
            private const string ODOMETER_MEDIA_MARKER_COUNT = "odometer.media_marker_count";
            private const string ODOMETER_TOTAL_LABEL_COUNT = "odometer.total_label_count";
            private const string ODOMETER_TOTAL_PRINT_LENGTH = "odometer.total_print_length";
            private const string ODOMETER_USER_LABEL_COUNT = "odometer.user_label_count";

            #endregion private constants

            #region IGetVarSetVarCommands

            /// <summary>
            /// The key is "odometer.latch_open_count".
            /// </summary>
            public IGetVarSetVarCommand<int> LatchOpenCount => new GetVarSetVarCommand<int>(ODOMETER_LATCH_OPEN_COUNT,
                                                                                            int.Parse,
                                                                                            x => x.ToString());

            public IGetVarSetVarCommand<int> MediaMarkerCount => new GetVarSetVarCommand<int>(ODOMETER_MEDIA_MARKER_COUNT,
                                                                                              int.Parse,
                                                                                              x => x.ToString());

            /// <summary>
            /// The key is "odometer.total_label_count", an integer.
            /// </summary>
            public IGetVarSetVarCommand<int> TotalLabelCount => new GetVarSetVarCommand<int>(ODOMETER_TOTAL_LABEL_COUNT,
                                                                                             int.Parse,
                                                                                             x => x.ToString());

            /// <summary>
            /// The key is "odometer.user_label_count"; writing 0 sends "0".
            /// </summary>
            public IGetVarSetVarCommand<int> UserLabelCount => new GetVarSetVarCommand<int>(ODOMETER_USER_LABEL_COUNT,
                                                                                            int.Parse,
                                                                                            x => x.ToString());

            #endregion IGetVarSetVarCommands
        }

        /// <summary>
        /// Power variables: one on/off flag, one integer and two strings, with nested groups for
        /// inactivity and low battery.
        /// </summary>
        public class Power
        {
            #region private constants

            private const string POWER_ASCII_GRAPH = "power.ascii_graph";
            private const string POWER_CRADLE_SHUTDOWN_TIMEOUT = "power.cradle_shutdown_timeout";
            private const string POWER_CYCLE_COUNT = "power.cycle_count";
            private const string POWER_DATE_FIRST_USED = "power.date_first_used";
            private const string POWER_DESIGN_CAPACITY = "power.design_capacity";
            private const string POWER_DESIGN_VOLTAGE = "power.design_voltage";
            private const string POWER_DTR_POWER_OFF = "power.dtr_power_off";
            private const string POWER_FULL_CHARGE_CAPACITY = "power.full_charge_capacity";
            private const string POWER_HEALTH = "power.health";
            private const string POWER_HIGH_TEMPERATURE_WARNING = "power.high_temperature_warning";
            private const string POWER_LABEL_QUEUE = "power.label_queue";
            private const string POWER_LOW_TEMPERATURE_WARNING = "power.low_temperature_warning";
            private const string POWER_MANUFACTURE_DATE = "power.manufacture_date";
            private const string POWER_MANUFACTURER_DATA = "power.manufacturer_data";
            private const string POWER_POWER_ON_CYCLES = "power.power_on_cycles";
            private const string POWER_RELATIVE_STATE_OF_CHARGE = "power.relative_state_of_charge";
            private const string POWER_SERIAL_NUMBER = "power.serial_number";
            private const string POWER_SHUTDOWN = "power.shutdown";
            private const string POWER_STATUS = "power.status";
            private const string POWER_TEMPERATURE = "power.temperature";
            private const string POWER_VOLTAGE = "power.voltage";

            #endregion private constants

            #region IGetVarSetVarCommands

            /// <summary>
            /// The key is "power.dtr_power_off", using the on/off rule.
            /// </summary>
            public IGetVarSetVarCommand<bool> DtrPowerOff => new GetVarSetVarCommand<bool>(POWER_DTR_POWER_OFF,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

            /// <summary>
            /// Integer both ways.
            /// </summary>
            public IGetVarSetVarCommand<int> PowerOnCycles => new GetVarSetVarCommand<int>(POWER_POWER_ON_CYCLES,
                                                                                           int.Parse,
                                                                                           x => x.ToString());
            /// <summary>
            /// The graph comes back as raw text with no parsing.
            /// </summary>
            public IGetVarSetVarCommand<string> AsciiGraph => new GetVarSetVarCommand<string>(POWER_ASCII_GRAPH,
                                                                                              x => x,
                                                                                              x => x);

            /// <summary>
            /// Serial number text passed through unchanged.
            /// </summary>
            public IGetVarSetVarCommand<string> SerialNumber => new GetVarSetVarCommand<string>(POWER_SERIAL_NUMBER,
                                                                                                x => x,
                                                                                                x => x);
            #endregion IGetVarSetVarCommands

            #region type classes

            public class Charge
            {
                #region private constants

                private const string POWER_CHARGE_RESET = "power.charge_reset";
                private const string POWER_CHARGE_START = "power.charge_start";
                private const string POWER_CHARGE_STOP = "power.charge_stop";
                #endregion private constants
            }

            /// <summary>
            /// The inactivity timeout is kept as text, not parsed as a number.
            /// </summary>
            public class Inactivity
            {
                #region private constants

                private const string POWER_INACTIVITY_DTR_OVERRIDE = "power.inactivity_dtr_override";
                private const string POWER_INACTIVITY_TIMEOUT = "power.inactivity_timeout";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// A numeric reply stays a string here, so callers parse it themselves if they need
                /// a number.
                /// </summary>
                public IGetVarSetVarCommand<string> InactivityTimeout => new GetVarSetVarCommand<string>(POWER_INACTIVITY_TIMEOUT,
                                                                                                          x => x,
                                                                                                          x => x);
                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Low-battery settings: one integer and three strings.
            /// </summary>
            public class LowBattery
            {
                #region private constants

                private const string POWER_LOW_BATTERY_AUDIO_ALERT = "power.low_battery_audio_alert";
                private const string POWER_LOW_BATTERY_PAUSE = "power.low_battery_pause";
                private const string POWER_LOW_BATTERY_SHUTDOWN = "power.low_battery_shutdown";
                private const string POWER_LOW_BATTERY_TEXT_ALERT = "power.low_battery_text_alert";
                private const string POWER_LOW_BATTERY_TIMEOUT = "power.low_battery_timeout";
                private const string POWER_LOW_BATTERY_WARNING = "power.low_battery_warning";
                private const string POWER_LOW_BATTERY_WARNING_RAW = "power.low_battery_warning_raw";
                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The raw warning level is the one int in this group.
                /// </summary>
                public IGetVarSetVarCommand<int> LowBatteryWarningRaw => new GetVarSetVarCommand<int>(POWER_LOW_BATTERY_WARNING_RAW,
                                                                                                      int.Parse,
                                                                                                      x => x.ToString());

                /// <summary>
                /// The key is "power.low_battery_shutdown", kept as text.
                /// </summary>
                public IGetVarSetVarCommand<string> LowBatteryShutdown => new GetVarSetVarCommand<string>(POWER_LOW_BATTERY_SHUTDOWN,
                                                                                                           x => x,
                                                                                                           x => x);

                public IGetVarSetVarCommand<string> LowBatteryTimeout => new GetVarSetVarCommand<string>(POWER_LOW_BATTERY_TIMEOUT,
                                                                                                         x => x,
                                                                                                         x => x);

                /// <summary>
                /// The key is "power.low_battery_warning", as text, while the raw variant above is
                /// an int.
                /// </summary>
                public IGetVarSetVarCommand<string> LowBatteryWarning => new GetVarSetVarCommand<string>(POWER_LOW_BATTERY_WARNING,
                                                                                                         x => x,
                                                                                                         x => x);
                #endregion IGetVarSetVarCommands
            }

            public class Percent
            {
                #region private constants

                private const string POWER_PERCENT_FULL = "power.percent_full";
                private const string POWER_PERCENT_RAW = "power.percent_raw";
        #endregion private constants

                #region IGetVarSetVarCommands

                public IGetVarSetVarCommand<int> PercentFull => new GetVarSetVarCommand<int>(POWER_PERCENT_RAW,
                                                                                             int.Parse,
                                                                                             x => x.ToString());

                public IGetVarSetVarCommand<string> PercentFullString => new GetVarSetVarCommand<string>(POWER_PERCENT_FULL,
                                                                                                         x => x,
                                                                                                         x => x);
                #endregion IGetVarSetVarCommands
            }

            #endregion type classes
        }

        /// <summary>
        /// Rtc variables grouped into the nested Alarm and Counter classes.
        /// </summary>
        public class Rtc
        {
            #region private constants

            private const string RTC_DATE = "rtc.date";

            #endregion private constants

            #region type classes

            /// <summary>
            /// Rtc.Alarm, a type distinct from Device.Alarm.
            /// </summary>
            public class Alarm
            {
                #region private constants

                private const string RTC_ENABLE_ALARM = "rtc.enable_alarm";
                private const string RTC_SET_ALARM = "rtc.set_alarm";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The property Enabled maps to "rtc.enable_alarm".
                /// </summary>
                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(RTC_ENABLE_ALARM,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");
                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Counter settings: an on/off flag and an integer.
            /// </summary>
            public class Counter
            {
                #region private constants

                private const string RTC_ENABLE_COUNTER = "rtc.enable_counter";
                private const string RTC_SET_COUNTER = "rtc.set_counter";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The key is "rtc.enable_counter", using the on/off rule.
                /// </summary>
                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(RTC_ENABLE_COUNTER,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

                /// <summary>
                /// The key is "rtc.set_counter", read and written as an int.
                /// </summary>
                public IGetVarSetVarCommand<int> SetCounter => new GetVarSetVarCommand<int>(RTC_SET_COUNTER,
                                                                                            int.Parse,
                                                                                            x => x.ToString());

                #endregion IGetVarSetVarCommands
            }

            #endregion type classes
        }

        /// <summary>
        /// Scanner variables; only Timeout is exposed as a command.
        /// </summary>
        public class Scanner
        {
            #region private constants

            private const string SCANNER_ACK = "scanner.ack";
            private const string SCANNER_ACK_TEXT = "scanner.ack_text";
            private const string SCANNER_OUT = "scanner.out";
            private const string SCANNER_SEND_SCAN = "scanner.send_scan";
            private const string SCANNER_SETUP = "scanner.setup";
            private const string SCANNER_SETUP_OUT = "scanner.setup_out";
            private const string SCANNER_SETUP_TEXT = "scanner.setup_text";
            private const string SCANNER_TERMINATOR = "scanner.terminator";
            private const string SCANNER_TIMEOUT = "scanner.timeout";

            #endregion private constants

            #region IGetVarSetVarCommands

            /// <summary>
            /// Integer both ways.
            /// </summary>
            public IGetVarSetVarCommand<int> Timeout => new GetVarSetVarCommand<int>(SCANNER_TIMEOUT,
                                                                                     int.Parse,
                                                                                     x => x.ToString());
            #endregion IGetVarSetVarCommands
        }

        public class Sensor
        {
            #region private constants

            private const string SENSOR_PAPER_SUPPLY = "sensor.paper_supply";
            private const string SENSOR_PEELER = "sensor.peeler";
            private const string SENSOR_RIBBON = "sensor.ribbon";

            #endregion private constants
        }

        public class Test
        {
            #region private constants

            private const string TEST_FEED = "test.feed";
            private const string TEST_PRINT_DIAGS = "test.print_diags";
            private const string TEST_REPORT_DIAGS = "test.report_diags";

            #endregion private constants
        }

        /// <summary>
        /// Holds the nested Device group of "usb.device" variables.
        /// </summary>
        public class Usb
        {
            #region private constants

            private const string USB_CONNECTED = "usb.connected";
            private const string USB_HALT = "usb.halt";
            #endregion private constants

            #region type classes

            /// <summary>
            /// Inside Usb, the simple name Device refers to this nested class; outside code names
            /// it Usb.Device to avoid the outer Device class.
            /// </summary>
            public class Device
            {
                #region private constants

                private const string USB_DEVICE_DEVICE_ID_STRING = "usb.device.device_id_string";
                private const string USB_DEVICE_DEVICE_UNIQUE_ID = "usb.device.device_unique_id";
                private const string USB_DEVICE_DEVICE_VERSION = "usb.device.device_version";
                private const string USB_DEVICE_MANUFACTURER_STRING = "usb.device.manufacturer_string";
                private const string USB_DEVICE_PRODUCT_ID = "usb.device.product_id";
                private const string USB_DEVICE_PRODUCT_STRING = "usb.device.product_string";
                private const string USB_DEVICE_SERIAL_STRING = "usb.device.serial_string";
                private const string USB_DEVICE_VENDOR_ID = "usb.device.vendor_id";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The property DeviceId maps to "usb.device.device_id_string".
                /// </summary>
                public IGetVarSetVarCommand<string> DeviceId => new GetVarSetVarCommand<string>(USB_DEVICE_DEVICE_ID_STRING,
                                                                                                x => x,
                                                                                                x => x);

                /// <summary>
                /// The key is "usb.device.manufacturer_string", text both ways.
                /// </summary>
                public IGetVarSetVarCommand<string> Manufacturer => new GetVarSetVarCommand<string>(USB_DEVICE_MANUFACTURER_STRING,
                                                                                                    x => x,
                                                                                                    x => x);

                /// <summary>
                /// The key is "usb.device.product_string".
                /// </summary>
                public IGetVarSetVarCommand<string> Product => new GetVarSetVarCommand<string>(USB_DEVICE_PRODUCT_STRING,
                                                                                               x => x,
                                                                                               x => x);

                /// <summary>
                /// The key is "usb.device.serial_string", passed through unchanged.
                /// </summary>
                public IGetVarSetVarCommand<string> Serial => new GetVarSetVarCommand<string>(USB_DEVICE_SERIAL_STRING,
                                                                                              x => x,
                                                                                              x => x);
                #endregion IGetVarSetVarCommands
            }

            #endregion type classes
        }

        /// <summary>
        /// Wireless variables: on/off flags, integers and strings, with many nested groups for
        /// authentication, addressing and roaming.
        /// </summary>
        public class WirelessLan
        {
            #region private constants

            private const string WLAN_ASSOCIATED = "wlan.associated";
            private const string WLAN_AUTH_TYPE = "wlan.auth_type";
            private const string WLAN_BIAS_SUPP = "wlan.bias_supp";
            private const string WLAN_BSSID = "wlan.bssid";
            private const string WLAN_CHANNEL = "wlan.channel";
            private const string WLAN_ENABLE = "wlan.enable";
            private const string WLAN_ESSID = "wlan.essid";
            private const string WLAN_FIRMWARE_VERSION = "wlan.firmware_version";
            private const string WLAN_INTERNATIONAL_MODE = "wlan.international_mode";
            private const string WLAN_KHZ = "wlan.khz";
            private const string WLAN_MIC_DISCONNECT = "wlan.mic_disconnect";
            private const string WLAN_OPERATING_MODE = "wlan.operating_mode";
            private const string WLAN_POWER_SAVE = "wlan.power_save";
            private const string WLAN_PREAMBLE = "wlan.preamble";
            private const string WLAN_SCRAMBLER = "wlan.scrambler";
            private const string WLAN_SECURE_SSID = "wlan.secure_ssid";
            private const string WLAN_SIGNAL_STRENGTH = "wlan.signal_strength";
            private const string WLAN_STATION_NAME = "wlan.station_name";

            #endregion private constants

            #region IGetVarSetVarCommands

            /// <summary>
            /// The key is "wlan.bias_supp", using the on/off rule.
            /// </summary>
            public IGetVarSetVarCommand<bool> BiasSupp => new GetVarSetVarCommand<bool>(WLAN_BIAS_SUPP,
                                                                                        x => x == "on",
                                                                                        x => x ? "on" : "off");

            /// <summary>
            /// The key is "wlan.mic_disconnect", using the on/off rule.
            /// </summary>
            public IGetVarSetVarCommand<bool> MicDisconnect => new GetVarSetVarCommand<bool>(WLAN_MIC_DISCONNECT,
                                                                                             x => x == "on",
                                                                                             x => x ? "on" : "off");
            /// <summary>
            /// The key is "wlan.scrambler"; only the exact text "on" reads as true.
            /// </summary>
            public IGetVarSetVarCommand<bool> Scrambler => new GetVarSetVarCommand<bool>(WLAN_SCRAMBLER,
                                                                                         x => x == "on",
                                                                                         x => x ? "on" : "off");

            /// <summary>
            /// The property SecureSsId maps to "wlan.secure_ssid".
            /// </summary>
            public IGetVarSetVarCommand<bool> SecureSsId => new GetVarSetVarCommand<bool>(WLAN_SECURE_SSID,
                                                                                          x => x == "on",
                                                                                          x => x ? "on" : "off");

            /// <summary>
            /// Integer both ways.
            /// </summary>
            public IGetVarSetVarCommand<int> Channel => new GetVarSetVarCommand<int>(WLAN_CHANNEL,
                                                                                     int.Parse,
                                                                                     x => x.ToString());

            /// <summary>
            /// The key is "wlan.essid", text both ways. Current.EssId reads "wlan.current_essid"
            /// instead.
            /// </summary>
            public IGetVarSetVarCommand<string> EssId => new GetVarSetVarCommand<string>(WLAN_ESSID,
                                                                                         x => x,
                                                                                         x => x);

            /// <summary>
            /// Kept as an int; a reply with decimals would throw FormatException.
            /// </summary>
            public IGetVarSetVarCommand<int> Khz => new GetVarSetVarCommand<int>(WLAN_KHZ,
                                                                                 int.Parse,
                                                                                 x => x.ToString());

            /// <summary>
            /// The key is "wlan.bssid", passed through unchanged.
            /// </summary>
            public IGetVarSetVarCommand<string> BssId => new GetVarSetVarCommand<string>(WLAN_BSSID,
                                                                                         x => x,
                                                                                         x => x);

            /// <summary>
            /// Firmware version text with no parsing.
            /// </summary>
            public IGetVarSetVarCommand<string> FirmwareVersion => new GetVarSetVarCommand<string>(WLAN_FIRMWARE_VERSION,
                                                                                                   x => x,
                                                                                                   x => x);

            /// <summary>
            /// The key is "wlan.station_name", text both ways.
            /// </summary>
            public IGetVarSetVarCommand<string> StationName => new GetVarSetVarCommand<string>(WLAN_STATION_NAME,
                                                                                               x => x,
                                                                                               x => x);
            #endregion IGetVarSetVarCommands

            #region type classes
            /// <summary>
            /// Holds the nested Eap and Peap credential groups.
            /// </summary>
            public class Lan8021X
            {
                #region private constants

                private const string WLAN_8021_X_AUTHENTICATION = "wlan.8021x.authentication";
                private const string WLAN_8021_X_ENABLE = "wlan.8021x.enable";

                #endregion private constants

                #region type classes

                /// <summary>
                /// Three text variables under "wlan.8021x.eap".
                /// </summary>
                public class Eap
                {
                    #region private constants

                    private const string WLAN_8021_X_EAP_PASSWORD = "wlan.8021x.eap.password";
                    private const string WLAN_8021_X_EAP_PRIVKEY_PASSWORD = "wlan.8021x.eap.privkey_password";
                    private const string WLAN_8021_X_EAP_USERNAME = "wlan.8021x.eap.username";

                    #endregion private constants

                    #region IGetVarSetVarCommands

                    /// <summary>
                    /// Text passed through unchanged between the quotes.
                    /// </summary>
                    public IGetVarSetVarCommand<string> Password => new GetVarSetVarCommand<string>(WLAN_8021_X_EAP_PASSWORD,
                                                                                                    x => x,
                                                                                                    x => x);

                    /// <summary>
                    /// The property PrivateKeyPassword maps to "wlan.8021x.eap.privkey_password".
                    /// </summary>
                    public IGetVarSetVarCommand<string> PrivateKeyPassword => new GetVarSetVarCommand<string>(WLAN_8021_X_EAP_PRIVKEY_PASSWORD,
                                                                                                              x => x,
                                                                                                              x => x);

                    /// <summary>
                    /// The key is "wlan.8021x.eap.username".
                    /// </summary>
                    public IGetVarSetVarCommand<string> Username => new GetVarSetVarCommand<string>(WLAN_8021_X_EAP_USERNAME,
                                                                                                    x => x,
                                                                                                    x => x);

                    #endregion IGetVarSetVarCommands
                }

                /// <summary>
                /// Three text variables under "wlan.8021x.peap".
                /// </summary>
                public class Peap
                {
                    #region private constants

                    private const string WLAN_8021_X_PEAP_PEAP_PASSWORD = "wlan.8021x.peap.peap_password";
                    private const string WLAN_8021_X_PEAP_PRIVKEY_PASSWORD = "wlan.8021x.peap.privkey_password";
                    private const string WLAN_8021_X_PEAP_PEAP_USERNAME = "wlan.8021x.peap.peap_username";

                    #endregion private constants

                    #region IGetVarSetVarCommands

                    /// <summary>
                    /// The property Password maps to "wlan.8021x.peap.peap_password", not a plain
                    /// password key.
                    /// </summary>
                    public IGetVarSetVarCommand<string> Password => new GetVarSetVarCommand<string>(WLAN_8021_X_PEAP_PEAP_PASSWORD,
                                                                                                    x => x,
                                                                                                    x => x);

                    /// <summary>
                    /// The key is "wlan.8021x.peap.privkey_password".
                    /// </summary>
                    public IGetVarSetVarCommand<string> PrivateKeyPassword => new GetVarSetVarCommand<string>(WLAN_8021_X_PEAP_PRIVKEY_PASSWORD,
                                                                                                              x => x,
                                                                                                              x => x);

                    /// <summary>
                    /// The property Username maps to "wlan.8021x.peap.peap_username".
                    /// </summary>
                    public IGetVarSetVarCommand<string> Username => new GetVarSetVarCommand<string>(WLAN_8021_X_PEAP_PEAP_USERNAME,
                                                                                                    x => x,
                                                                                                    x => x);

                    #endregion IGetVarSetVarCommands
                }

                #endregion type classes
            }

            /// <summary>
            /// Adhoc settings: an on/off flag and two integer channels.
            /// </summary>
            public class Adhoc
            {
                #region private constants
                private const string WLAN_ADHOC_LAST_CHANNEL = "wlan.adhoc_last_channel";
                private const string WLAN_ADHOCAUTOMODE = "wlan.adhocautomode";
                private const string WLAN_ADHOCCHANNEL = "wlan.adhocchannel";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The property Enabled maps to the key "wlan.adhocautomode".
                /// </summary>
                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(WLAN_ADHOCAUTOMODE,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

                /// <summary>
                /// The key is "wlan.adhoc_last_channel", an integer.
                /// </summary>
                public IGetVarSetVarCommand<int> LastChannel => new GetVarSetVarCommand<int>(WLAN_ADHOC_LAST_CHANNEL,
                                                                                             int.Parse,
                                                                                             x => x.ToString());

                /// <summary>
                /// The key is "wlan.adhocchannel", an integer.
                /// </summary>
                public IGetVarSetVarCommand<int> Channel => new GetVarSetVarCommand<int>(WLAN_ADHOCCHANNEL,
                                                                                         int.Parse,
                                                                                         x => x.ToString());

                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Current-connection variables: one string and three integers.
            /// </summary>
            public class Current
            {
                #region private constants

                private const string WLAN_CURRENT_ESSID = "wlan.current_essid";
                private const string WLAN_CURRENT_FREQ = "wlan.current_freq";
                private const string WLAN_CURRENT_HOP_INDEX = "wlan.current_hop_index";
                private const string WLAN_CURRENT_TX_RATE = "wlan.current_tx_rate";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The key is "wlan.current_essid", separate from the outer EssId key.
                /// </summary>
                public IGetVarSetVarCommand<string> EssId => new GetVarSetVarCommand<string>(WLAN_CURRENT_ESSID,
                                                                                             x => x,
                                                                                             x => x);

                /// <summary>
                /// Integer both ways.
                /// </summary>
                public IGetVarSetVarCommand<int> Frequency => new GetVarSetVarCommand<int>(WLAN_CURRENT_FREQ,
                                                                                           int.Parse,
                                                                                           x => x.ToString());

                /// <summary>
                /// The key is "wlan.current_hop_index", an int.
                /// </summary>
                public IGetVarSetVarCommand<int> HopIndex => new GetVarSetVarCommand<int>(WLAN_CURRENT_HOP_INDEX,
                                                                                          int.Parse,
                                                                                          x => x.ToString());

                /// <summary>
                /// The property TransferRate maps to "wlan.current_tx_rate". A fractional rate in
                /// the reply would fail int.Parse.
                /// </summary>
                public IGetVarSetVarCommand<int> TransferRate => new GetVarSetVarCommand<int>(WLAN_CURRENT_TX_RATE,
                                                                                              int.Parse,
                                                                                              x => x.ToString());

                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Encryption settings: a yes/no flag, an integer index and four key strings.
            /// </summary>
            public class Encryption
            {
                #region private constants

                private const string WLAN_ENCRYPTION_INDEX = "wlan.encryption_index";
                private const string WLAN_ENCRYPTION_KEY1 = "wlan.encryption_key1";
                private const string WLAN_ENCRYPTION_KEY2 = "wlan.encryption_key2";
                private const string WLAN_ENCRYPTION_KEY3 = "wlan.encryption_key3";
                private const string WLAN_ENCRYPTION_KEY4 = "wlan.encryption_key4";
                private const string WLAN_ENCRYPTION_MODE = "wlan.encryption_mode";
                private const string WLAN_ENCRYPTION_OPTIONAL = "wlan.encryption_optional";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// Unlike the other flags, this one uses yes/no: only the exact text "yes" reads as
                /// true, so "on" or "YES" read as false. Writing true sends "yes" and false sends
                /// "no".
                /// </summary>
                public IGetVarSetVarCommand<bool> EncryptionOptional => new GetVarSetVarCommand<bool>(WLAN_ENCRYPTION_OPTIONAL,
                                                                                                      x => x == "yes",
                                                                                                      x => x ? "yes" : "no");

                /// <summary>
                /// Integer both ways.
                /// </summary>
                public IGetVarSetVarCommand<int> EncryptionIndex => new GetVarSetVarCommand<int>(WLAN_ENCRYPTION_INDEX,
                                                                                                 int.Parse,
                                                                                                 x => x.ToString());

                /// <summary>
                /// Key text passed through unchanged; Key2 to Key4 follow the same pattern with
                /// their own keys.
                /// </summary>
                public IGetVarSetVarCommand<string> Key1 => new GetVarSetVarCommand<string>(WLAN_ENCRYPTION_KEY1,
                                                                                            x => x,
                                                                                            x => x);

                public IGetVarSetVarCommand<string> Key2 => new GetVarSetVarCommand<string>(WLAN_ENCRYPTION_KEY2,
                                                                                            x => x,
                                                                                            x => x);

                public IGetVarSetVarCommand<string> Key3 => new GetVarSetVarCommand<string>(WLAN_ENCRYPTION_KEY3,
                                                                                            x => x,
                                                                                            x => x);

                public IGetVarSetVarCommand<string> Key4 => new GetVarSetVarCommand<string>(WLAN_ENCRYPTION_KEY4,
                                                                                            x => x,
                                                                                            x => x);

                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// WirelessLan.Ip, a separate type from the outer Ip class. Inside WirelessLan the
            /// simple name Ip resolves to this one.
            /// </summary>
            public class Ip
            {
                #region private constants

                private const string WLAN_IP_ADDR = "wlan.ip.addr";
                private const string WLAN_IP_NETMASK = "wlan.ip.netmask";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The key is "wlan.ip.addr", text both ways.
                /// </summary>
                public IGetVarSetVarCommand<string> Address => new GetVarSetVarCommand<string>(WLAN_IP_ADDR,
                                                                                               x => x,
                                                                                               x => x);

                /// <summary>
                /// The key is "wlan.ip.netmask", with no format check.
                /// </summary>
                public IGetVarSetVarCommand<string> NetMask => new GetVarSetVarCommand<string>(WLAN_IP_NETMASK,
                                                                                               x => x,
                                                                                               x => x);

                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Keep-alive settings: an on/off flag and an integer timeout.
            /// </summary>
            public class KeepAlive
            {
                #region private constants

                private const string WLAN_KEEP_ALIVE_ENABLE = "wlan.keep_alive.enable";
                private const string WLAN_KEEP_ALIVE_TIMEOUT = "wlan.keep_alive.timeout";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The key is "wlan.keep_alive.enable", using the on/off rule.
                /// </summary>
                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(WLAN_KEEP_ALIVE_ENABLE,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

                /// <summary>
                /// Integer both ways.
                /// </summary>
                public IGetVarSetVarCommand<int> Timeout => new GetVarSetVarCommand<int>(WLAN_KEEP_ALIVE_TIMEOUT,
                                                                                         int.Parse,
                                                                                         x => x.ToString());

                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Kerberos settings: an on/off flag and four strings.
            /// </summary>
            public class Kerberos
            {
                #region private constants

                private const string WLAN_KERBEROS_KDC = "wlan.kerberos.kdc";
                private const string WLAN_KERBEROS_MODE = "wlan.kerberos.mode";
                private const string WLAN_KERBEROS_PASSWORD = "wlan.kerberos.password";
                private const string WLAN_KERBEROS_REALM = "wlan.kerberos.realm";
                private const string WLAN_KERBEROS_USERNAME = "wlan.kerberos.username";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The property Enabled maps to the key "wlan.kerberos.mode", read as on/off.
                /// </summary>
                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(WLAN_KERBEROS_MODE,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

                /// <summary>
                /// The key is "wlan.kerberos.kdc", passed through as text.
                /// </summary>
                public IGetVarSetVarCommand<string> Kdc => new GetVarSetVarCommand<string>(WLAN_KERBEROS_KDC,
                                                                                           x => x,
                                                                                           x => x);

                public IGetVarSetVarCommand<string> Password => new GetVarSetVarCommand<string>(WLAN_KERBEROS_PASSWORD,
                                                                                                x => x,
                                                                                                x => x);

                /// <summary>
                /// Realm text, unchanged both ways.
                /// </summary>
                public IGetVarSetVarCommand<string> Realm => new GetVarSetVarCommand<string>(WLAN_KERBEROS_REALM,
                                                                                             x => x,
                                                                                             x => x);

                public IGetVarSetVarCommand<string> Username => new GetVarSetVarCommand<string>(WLAN_KERBEROS_USERNAME,
                                                                                                x => x,
                                                                                                x => x);
                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Leap settings: a flag and two credential strings.
            /// </summary>
            public class Leap
            {
                #region private constants

                private const string WLAN_LEAP_MODE = "wlan.leap_mode";
                private const string WLAN_LEAP_PASSWORD = "wlan.leap_password";
                private const string WLAN_LEAP_USERNAME = "wlan.leap_username";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The property Enabled maps to "wlan.leap_mode", using the on/off rule.
                /// </summary>
                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(WLAN_LEAP_MODE,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

                public IGetVarSetVarCommand<string> Password => new GetVarSetVarCommand<string>(WLAN_LEAP_PASSWORD,
                                                                                                x => x,
                                                                                                x => x);

                /// <summary>
                /// The key is "wlan.leap_username".
                /// </summary>
                public IGetVarSetVarCommand<string> Username => new GetVarSetVarCommand<string>(WLAN_LEAP_USERNAME,
                                                                                                x => x,
                                                                                                x => x);

                #endregion IGetVarSetVarCommands
            }

            /// <summary>
            /// Roaming timings, each read and written as an int.
            /// </summary>
            public class Roam
            {
                #region private constants

                private const string WLAN_ROAM_INTERCHANNEL_DELAY = "wlan.roam.interchannel_delay";
                private const string WLAN_ROAM_INTERVAL = "wlan.roam.interval";
                private const string WLAN_ROAM_MAX_CHAN_SCAN_TIME = "wlan.roam.max_chan_scan_time";
                private const string WLAN_ROAM_MAX_FAIL = "wlan.roam.max_fail";
                private const string WLAN_ROAM_MONITOR = "wlan.roam.monitor";
                private const string WLAN_ROAM_RSSI = "wlan.roam.rssi";
                private const string WLAN_ROAM_SIGNAL = "wlan.roam.signal";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The key is "wlan.roam.interchannel_delay".
                /// </summary>
                public IGetVarSetVarCommand<int> InterChannelDelay => new GetVarSetVarCommand<int>(WLAN_ROAM_INTERCHANNEL_DELAY,
                                                                                                   int.Parse,
                                                                                                   x => x.ToString());

                /// <summary>
                /// Integer both ways.
                /// </summary>
                public IGetVarSetVarCommand<int> Interval => new GetVarSetVarCommand<int>(WLAN_ROAM_INTERVAL,
                                                                                          int.Parse,
                                                                                          x => x.ToString());

                /// <summary>
                /// The property MaxChannelScanTime maps to "wlan.roam.max_chan_scan_time".
                /// </summary>
                public IGetVarSetVarCommand<int> MaxChannelScanTime => new GetVarSetVarCommand<int>(WLAN_ROAM_MAX_CHAN_SCAN_TIME,
                                                                                                    int.Parse,
                                                                                                    x => x.ToString());

                #endregion IGetVarSetVarCommands
            }

            public class Tx
            {
                #region private constants

                private const string WLAN_TX_POWER = "wlan.tx_power";
                private const string WLAN_TX_RATE = "wlan.tx_rate";

                #endregion private constants
            }

            /// <summary>
            /// Wpa settings: two on/off flags and four strings.
            /// </summary>
            public class Wpa
            {
                #region private constants

                private const string WLAN_WPA_AUTHENTICATION = "wlan.wpa.authentication";
                private const string WLAN_WPA_ENABLE = "wlan.wpa.enable";
                private const string WLAN_WPA_GROUPKEY_CIPHERSUITE = "wlan.wpa.groupkey_ciphersuite";
                private const string WLAN_WPA_MIXEDMODE = "wlan.wpa.mixedmode";
                private const string WLAN_WPA_PAIRWISE_CIPHERSUITE = "wlan.wpa.pairwise_ciphersuite";
                private const string WLAN_WPA_PSK = "wlan.wpa.psk";
                private const string WLAN_WPA_WPA_VERSION = "wlan.wpa.wpa_version";

                #endregion private constants

                #region IGetVarSetVarCommands

                /// <summary>
                /// The property Enabled maps to "wlan.wpa.enable".
                /// </summary>
                public IGetVarSetVarCommand<bool> Enabled => new GetVarSetVarCommand<bool>(WLAN_WPA_ENABLE,
                                                                                           x => x == "on",
                                                                                           x => x ? "on" : "off");

                /// <summary>
                /// The key is "wlan.wpa.mixedmode", using the on/off rule.
                /// </summary>
                public IGetVarSetVarCommand<bool> Mixedmode => new GetVarSetVarCommand<bool>(WLAN_WPA_MIXEDMODE,
                                                                                             x => x == "on",
                                                                                             x => x ? "on" : "off");

                /// <summary>
                /// Cipher suite names stay as text; nothing maps them to an enum.
                /// </summary>
                public IGetVarSetVarCommand<string> GroupkeyCiphersuite => new GetVarSetVarCommand<string>(WLAN_WPA_GROUPKEY_CIPHERSUITE,
                                                                                                        x => x,
                                                                                                        x => x);

                public IGetVarSetVarCommand<string> PairwiseCiphersuite => new GetVarSetVarCommand<string>(WLAN_WPA_PAIRWISE_CIPHERSUITE,
                                                                                                           x => x,
                                                                                                           x => x);
                /// <summary>
                /// The key is "wlan.wpa.psk", passed through unchanged.
                /// </summary>
                public IGetVarSetVarCommand<string> Psk => new GetVarSetVarCommand<string>(WLAN_WPA_PSK,
                                                                                           x => x,
                                                                                           x => x);

                /// <summary>
                /// The property Version maps to "wlan.wpa.wpa_version", kept as text.
                /// </summary>
                public IGetVarSetVarCommand<string> Version => new GetVarSetVarCommand<string>(WLAN_WPA_WPA_VERSION,
                                                                                               x => x,
                                                                                               x => x);

                #endregion IGetVarSetVarCommands
            }

            #endregion type classes
        }

        /// <summary>
        /// A single integer variable for label length.
        /// </summary>
        public class Zpl
        {
            #region private constants

            private const string ZPL_CALIBRATE = "zpl.calibrate";
            private const string ZPL_LABEL_LENGTH = "zpl.label_length";
            private const string ZPL_PRINT_ORIENTATION = "zpl.print_orientation";
            private const string ZPL_SAVE = "zpl.save";
            private const string ZPL_SKIP_INIT_FEED = "zpl.skip_init_feed";
            private const string ZPL_SKIP_SENSOR_CAL = "zpl.skip_sensor_cal";
            private const string ZPL_SP = "zpl.sp";

            #endregion private constants

            #region IGetVarSetVarCommands

            /// <summary>
            /// Integer both ways with no range check.
            /// </summary>
            public IGetVarSetVarCommand<int> LabelLength => new GetVarSetVarCommand<int>(ZPL_LABEL_LENGTH,
                                                                                         int.Parse,
                                                                                         x => x.ToString());

            #endregion IGetVarSetVarCommands
        }

        #endregion type classes

        #region interfaces

        /// <summary>
        /// Contract for an action with no argument: the implementer returns the complete command
        /// line, terminator included. Sending it is the caller's job.
        /// </summary>
        public interface IDoCommand
        {
            string GetCommand();
        }

        /// <summary>
        /// Contract for an action whose one argument becomes the second quoted string.
        /// </summary>
        public interface IDoCommandWithValue<TValue>
        {
            string GetCommand(TValue value);
        }

        /// <summary>
        /// Reading is two steps: send the text from GetCommand, then pass the printer's reply to
        /// FormatResponse. Nothing in this contract does the sending or receiving.
        /// </summary>
        public interface IGetVarCommand<TValue>
        {
            /// <summary>
            /// Returns the full getvar line, terminator included, ready to send as is.
            /// </summary>
            string GetCommand();

            /// <summary>
            /// Converts one reply string to TValue. Conversion failures surface here as exceptions.
            /// </summary>
            TValue FormatResponse(string response);
        }

        /// <summary>
        /// Contract for writing a typed value as a setvar line.
        /// </summary>
        public interface ISetVarCommand<TValue>
        {
            /// <summary>
            /// GetVarSetVarCommand offers this method next to the read members GetCommand and
            /// FormatResponse.
            /// </summary>
            string GetSetCommand(TValue value);
        }

        #endregion interfaces
    }
}
