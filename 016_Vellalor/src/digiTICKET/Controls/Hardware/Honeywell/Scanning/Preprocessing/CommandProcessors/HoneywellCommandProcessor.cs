/*
 * Turns a command parsed from a stream into a processor object that carries the command and, once
 * available, its result bytes. The static TryParse passes the stream to HoneywellCommandHelper,
 * then picks a processor by the runtime type of the command it gets back. Subclasses supply Result
 * and TryWrite. The generic subclass re-exposes the stored command under its concrete type, so
 * each processor can read its own command's members without casting.
 */
using System.IO;
using Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.CommandProcessors.Imaging;
using Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands;
using Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands.Imaging;
using Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands.Menu;
using Vellalor.digiTICKET.Controls.Hardware.Scanning.Preprocessing;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.CommandProcessors
{
    internal abstract class HoneywellCommandProcessor : Disposable
    {
        [NotNull]
        public IHoneywellCommand Command { get; private set; }

        /// <summary>
        /// Completion is read from the bytes carried by Result rather than from this object's
        /// ResultBytes, so it follows whatever each subclass's Result returns.
        /// </summary>
        public bool IsComplete
        {
            get { return Result.ResultBytes != null; }
        }

        public abstract IScanResult Result { get; }
        public virtual byte[] ResultBytes { get; set; }

        protected HoneywellCommandProcessor(IHoneywellCommand command)
        {
            Command = command;
        }

        public abstract bool TryWrite(Stream value);

        public static bool TryParse(Stream value, out HoneywellCommandProcessor result)
        {
            DebugX.WriteLine("{0}.TryParse", typeof(HoneywellCommandProcessor).FriendlyName());

            // Cleared first so that every path that finds no matching command returns false with a
            // null processor.
            result = null;

            IHoneywellCommand command;
            if (value != null && HoneywellCommandHelper.TryParse(value, out command))
            {
                var imageShipCommand = command as ImageShipCommand;
                if (imageShipCommand != null)
                {
                    result = new ImageShipProcessor(imageShipCommand);
                }
                else
                {
                    var imageBoxCommand = command as ImageBoxCommand;
                    if (imageBoxCommand != null)
                    {
                        result = new ImageBoxProcessor(imageBoxCommand);
                    }
                    else
                    {
                        var imageSnapCommand = command as ImageSnapCommand;
                        if (imageSnapCommand != null)
                        {
                            // An IMGSNP command does not make this method return false; it throws,
                            // so callers get NotSupportedException instead of a failed parse.
                            throw new System.NotSupportedException();
                        }
                        else
                        {
                            // Any command type not matched by these checks leaves result null, and
                            // the method returns false.
                            var menuCommand = command as MenuCommand;
                            if (menuCommand != null)
                                result = new MenuCommandProcessor(menuCommand);
                        }
                    }
                }

            }

            return result != null;
        }
    }

    internal abstract class HoneywellCommandProcessor<TCommand> : HoneywellCommandProcessor
        where TCommand : IHoneywellCommand
    {
        /// <summary>
        /// The cast holds because the only constructor takes a TCommand and the base setter is
        /// private.
        /// </summary>
        protected new TCommand Command
        {
            get { return (TCommand)base.Command; }
        }

        protected HoneywellCommandProcessor(TCommand command)
            : base(command)
        { }
    }
}
