/*
 * Carries the text result and error of a utility command together with the command it came from.
 * Constructors without a command default it to ServerGetUtc, and those taking an existing
 * ResultEventArgs copy its Result and Error.
 */
using System;
using System.IO;

using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Data
{
    public class UtilityCompletedEventArgs : ResultEventArgs<TextReader>
    {
        public UtilityOption Command { get; private set; }

        public UtilityCompletedEventArgs([CanBeNull] TextReader result, [CanBeNull] Exception error)
            : this(UtilityOption.ServerGetUtc, result, error)
        {
        }

        public UtilityCompletedEventArgs([NotNull] ResultEventArgs<TextReader> result)
            :this(UtilityOption.ServerGetUtc, result)
        {
        }

        /// <summary>
        /// The helper calls run in the constructor chain, so a null source throws
        /// ArgumentNullException before the base constructor runs.
        /// </summary>
        public UtilityCompletedEventArgs(UtilityOption command, [NotNull] ResultEventArgs<TextReader> result)
            : this(command, GetTextReader(result), GetError(result))
        {
        }

        public UtilityCompletedEventArgs(UtilityOption command, [CanBeNull] TextReader result, [CanBeNull] Exception error)
            : base(result, error)
        {
            this.Command = command;
        }

        /// <summary>
        /// Separate static helpers allow the null check to happen inside the chained constructor
        /// call.
        /// </summary>
        private static Exception GetError([NotNull] ResultEventArgs<TextReader> value)
        {
            if (value == null) throw new ArgumentNullException("value");
            
            return value.Error;
        }

        private static TextReader GetTextReader([NotNull] ResultEventArgs<TextReader> value)
        {
            if (value == null) throw new ArgumentNullException("value");
            
            return value.Result;
        }

    }
}
