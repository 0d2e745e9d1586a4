/*
 * Builds a menu command from text that may spell control bytes as bracketed names. TryParse reads
 * the rest of the stream as a string and turns bracketed names into their bytes. It accepts the
 * text only if its first three bytes equal the prefix of the static Default instance. The command
 * bytes are then padded into a fixed-size block behind two lead bytes and wrapped in a
 * DeviceCommand. The second piece from splitting on '|' becomes the Key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands.Menu
{
    internal class MenuCommand : HoneyWellCommandBase, IDeviceCommand
    {
        /// <summary>
        /// Supplies Prefix to TryParse; it is built through the private constructor, so its Command
        /// stays null.
        /// </summary>
        internal static MenuCommand Default = new MenuCommand();

        private static Dictionary<string, byte> _ControlCharacterDictionary = new Dictionary<string, byte>
        {
            {"[NUL]", 0X00},
            {"[SOH]", 0X01},
            {"[STX]", 0X02},
            {"[ETX]", 0X03},
            {"[EOT]", 0X04},
            {"[ENQ]", 0X05},
            {"[ACK]", 0X06},
            {"[BEL]", 0X07},
            {"[BS]" , 0X08},
            {"[HT]" , 0X09},
            {"[LF]" , 0X0a},
            {"[VT]" , 0X0b},
            {"[FF]" , 0X0c},
            {"[CR]" , 0X0d},
            {"[SO]" , 0X0e},
            {"[SI]" , 0X0f},
            {"[DLE]", 0X10},
            {"[DC1]", 0X11},
            {"[DC2]", 0X12},
            {"[DC3]", 0X13},
            {"[DC4]", 0X14},
            {"[NAK]", 0X15},
            {"[SYN]", 0X16},
            {"[ETB]", 0X17},
            {"[CAN]", 0X18},
            {"[EM]" , 0X19},
            {"[SUB]", 0X1a},
            {"[ESC]", 0X1b},
            {"[FS]" , 0X1c},
            {"[GS]" , 0X1d},
            {"[RS]" , 0X1e},
            {"[US]" , 0X1f},
            {"[DEL]", 0X7f}
        };

        [CanBeNull]
        public string Key { get; set; }

        public override byte PrefixByte1
        {
            get { return 0x16; }
        }

        public override byte PrefixByte2
        {
            get { return 0x4D; }
        }

        public override byte PrefixByte3
        {
            get { return 0x0D; }
        }

        public MenuCommand(IDeviceCommand deviceCommand, [CanBeNull] string key)
        {
            Command = deviceCommand.Command;
            Key = key;
        }

        [UsedImplicitly]
        private MenuCommand()
        {  }

        public byte[] Command { get; set; }

        /// <summary>
        /// An unknown bracketed name such as "[XYZ]" is kept as its ASCII bytes.
        /// </summary>
        private static IEnumerable<byte> GetByteFromControlCharacter(string part)
        {
            byte controlByte;
            if (_ControlCharacterDictionary.TryGetValue(part, out controlByte))
                return new[] { controlByte };
            return Encoding.ASCII.GetBytes(part);
        }

        private static byte[] GetBytes(string value, bool hasControlCharaters)
        {
            var bytes = new List<byte>();
            if (!hasControlCharaters)
            {
                bytes = Encoding.ASCII.GetBytes(value).ToList();
            }
            else
            {
                // The capture group keeps each bracketed name as its own piece, so "A[CR]B" splits
                // into "A", "[CR]" and "B". The empty pieces the split yields at the edges are
                // removed.
                var parts = Regex.Split(value, "(\\[.*?\\])")
                    .Where(s => s != string.Empty).ToArray();

                foreach (var part in parts)
                {
                    bytes.AddRange(part.StartsWith("[", StringComparison.CurrentCultureIgnoreCase)
                        ? GetByteFromControlCharacter(part)
                        : Encoding.ASCII.GetBytes(part));
                }
            }

            return bytes.ToArray();
        }

        internal static bool TryParse(Stream stream, out IHoneywellCommand command)
        {
            var initialPosition = stream.Position;

            command = null;

            // Reading to the end consumes the whole stream, so on success the stream is left at
            // its end; on failure it is moved back to where it began.
            var streamReader = new StreamReader(stream, Encoding.Default);
            var value = streamReader.ReadToEnd();
            var commandBytes = GetBytes(value, true);

            if (commandBytes.Take(3).ToArray().SequentialEquals(Default.Prefix))
            {
                var prefixCommandBytes = commandBytes;
                var commandKeyBytes = prefixCommandBytes.Split(new[] { (byte)'|' });

                if (commandKeyBytes[0] != null && commandKeyBytes[0].Length > 0)
                {
                    // The first piece, prefix included, is copied into a zero-filled 64-byte
                    // block, so it may be at most 64 bytes long. The device command carries this
                    // block behind the two bytes 0xFD and 0x40.
                    var cmdBytes = new byte[64];
                    var i = 0;
                    commandKeyBytes[0].ForEach(b => cmdBytes[i++] = b);
                    commandBytes = new byte[] { 0xFD, 0x40 }.Concat(cmdBytes);

                    // A null or empty second piece leaves Key null, so MenuCommandProcessor builds
                    // a plain ScanResult rather than a VerifiableScanResult.
                    if (commandKeyBytes[1] != null && commandKeyBytes[1].Length > 0)
                        command = new MenuCommand(new DeviceCommand(commandBytes), Encoding.ASCII.GetString(commandKeyBytes[1]));
                    else
                        command = new MenuCommand(new DeviceCommand(commandBytes), null);
                }
            }

            if (command == null)
                stream.Seek(initialPosition, SeekOrigin.Begin);

            return command != null;
        }
    }
}
