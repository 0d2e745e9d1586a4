/*
 * Tries each known command parser in turn, menu first and then imaging, and returns the first
 * command built. When neither yields one, the stream goes back to where it started, so the caller
 * can treat the bytes as plain data.
 */
using System;
using System.IO;
using Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands.Imaging;
using Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands.Menu;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands {
    internal class HoneywellCommandHelper {
        public static Boolean TryParse(Stream value, out IHoneywellCommand result) {
            long originalPosition = value.Position;
            if(MenuCommand.TryParse(value, out result)) {
                DebugX.WriteLine("MenuCommand Created!");
            }
            else if(ImagingCommand.TryParse(value, out result)) {
                DebugX.WriteLine("ImagingCommand Created!");
            }
            if(result == null) {
                value.Seek(originalPosition, SeekOrigin.Begin);
            }
            return (result != null);
        }
    }
}
