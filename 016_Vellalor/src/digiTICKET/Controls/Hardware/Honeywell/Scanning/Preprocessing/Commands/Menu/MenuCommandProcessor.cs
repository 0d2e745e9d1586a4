/*
 * Completes a menu command without writing anything: the command's bytes become the result bytes
 * at construction, and TryWrite just reports success.
 */
using Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.CommandProcessors;
using Vellalor.digiTICKET.Controls.Hardware.Scanning.Preprocessing;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands.Menu
{
    internal class MenuCommandProcessor : HoneywellCommandProcessor<MenuCommand>
    {
        private ScanResult _Result;
        public override IScanResult Result
        {
            get
            {
                // Built once and cached, so the result keeps the ResultBytes and Key seen on first
                // access even if ResultBytes is set later.
                if (_Result == null)
                {
                    _Result = (Command != null && Command.Key != null) 
                        ? new VerifiableScanResult(true, ResultBytes, Command.Key)
                        : new ScanResult(true, ResultBytes)
                        ;
                }

                return _Result;
            }
        }

        public MenuCommandProcessor(MenuCommand command)
            : base(command)
        {
            ResultBytes = command.Command;
        }

        public override bool TryWrite(System.IO.Stream value)
        {
            return true;
        }
    }
}
