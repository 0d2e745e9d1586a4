/*
 * Recognises the six-letter header that names an imaging command and applies the number-name
 * options that follow it. The static TryParse skips ahead to the first letter, reads the header
 * and creates the matching command. TrySetModifier then reads one option at a time through
 * HoneywellCommandModifier.TryParse and stores it in the subclass's modifier dictionary. Both
 * methods put the stream back where they found it when they fail.
 */
using System.IO;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands.Imaging
{
    internal abstract class ImagingCommand : HoneyWellCommandBase
    {
        public override byte PrefixByte1
        {
            get { return 0x49; }
        }

        public override byte PrefixByte2
        {
            get { return 0x4D; }
        }

        public override byte PrefixByte3
        {
            get { return 0x47; }
        }

        [NotNull]
        protected abstract System.Collections.Generic.IDictionary<string, HoneywellCommandModifier> CommandModifierDictionary { get; }

        /// <summary>
        /// The name is read as every letter that follows the number, so it can be longer than any
        /// key. When the full name is unknown or its value is rejected, the last letter is dropped
        /// and the stream steps back one byte so that letter is read again later. For a name "DX"
        /// with no "DX" entry, "D" is tried next and the stream is left before "X".
        /// </summary>
        internal bool TrySetModifier(Stream value)
        {
            var result = false;

            if (value != null)
            {
                var initialPosition = value.Position;

                string modName;
                int modValue;
                if (HoneywellCommandModifier.TryParse(value, out modName, out modValue))
                {
                    do
                    {
                        HoneywellCommandModifier modifier;
                        if (CommandModifierDictionary.TryGetValue(modName, out modifier) &&
                            modifier.TrySetValue(modValue))
                        {
                            result = true;
                            break;
                        }

                        modName = modName.Remove(modName.Length - 1);
                        value.Seek(-1, SeekOrigin.Current);
                    } while (modName.Length > 0);
                }

                if (result == false)
                    value.Seek(initialPosition, SeekOrigin.Begin);
            }

            return result;
        }

        internal static bool IsValidNameByte(int value)
        {
            return (value >= 97 && value <= 122) || (value >= 65 && value <= 90);
        }

        public static bool TryParse(Stream value, out IHoneywellCommand result)
        {
            result = null;
            if (value != null)
            {
                var initialPosition = value.Position;

                int @byte;
                // Every byte before the first letter is skipped, so leading separators or digits
                // do not stop the header from being found.
                do
                {
                    @byte = value.ReadByte();
                } while (@byte != -1 && IsValidNameByte(@byte) != true);

                if (@byte > -1)
                {
                    var bytes = new byte[6];
                    bytes[0] = (byte)@byte;

                    // The header must be exactly six bytes; a short read at the end of the stream
                    // fails the parse and rewinds.
                    if (value.Read(bytes, 1, bytes.Length - 1) == (bytes.Length - 1))
                    {
                        var commandHeader = digiTICKETEncoding.Default.GetString(bytes, 0, bytes.Length);
                        if (commandHeader.Equals(ImageBoxCommand.COMMAND, System.StringComparison.OrdinalIgnoreCase))
                            result = new ImageBoxCommand();
                        else if (commandHeader.Equals("IMGSNP", System.StringComparison.OrdinalIgnoreCase))
                            result = new ImageSnapCommand();
                        else if (commandHeader.Equals("IMGSHP", System.StringComparison.OrdinalIgnoreCase))
                            result = new ImageShipCommand();
                    }
                }

                if (result == null)
                    value.Seek(initialPosition, SeekOrigin.Begin);
            }

            return result != null;
        }
    }
}
