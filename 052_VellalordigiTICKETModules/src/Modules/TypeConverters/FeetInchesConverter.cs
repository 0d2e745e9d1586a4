namespace Vellalor.digiTICKET.Modules.Modules.TypeConverters
{
    using System;
    using System.Collections.Generic;

    using Vellalor.digiTICKET.Modules.Modules.InputElements;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Parsing;

    /// <summary>
    /// A <see cref="ManyToOneTypeConverterBase{TPart,TValue}"/> class that is used by the <see cref="IInputElementsController"/>
    /// class when parsing an value that represents a height (specified as foot/inch pairs) in a <see cref="IInputElement"/>
    /// functional group.
    /// </summary>
    public class FeetInchesConverter : ManyToOneTypeConverterBase<FeetInchesPart, int?>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FeetInchesConverter" /> class.
        /// </summary>
        /// <param name="context">
        /// The <see cref="IInputElement"/> that is associated with the creation of the <see cref="FeetInchesConverter"/> instance.
        /// </param>
        public FeetInchesConverter([NotNull]IInputElement context, FeetInchesPart part)
            : base(context, part) { }

        /// <summary>
        /// Combines the specified collection of <see cref="IManyToOnePart{TPart}"/> instances into a single value,
        /// considering each part in the specified enumeration told to the functional group.
        /// </summary>
        /// <param name="parts">
        /// An <see cref="IEnumerable{T}"/> of <see cref="IManyToOnePart{TPart}"/> containing the value parts for 
        /// a functional group.
        /// </param>
        /// <returns>
        /// A <see cref="int"/> containing the height, in inches, represented by the foot/inch pair.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="parts"/> are null. 
        /// </exception>
        protected override int? GetCombineValue([NotNull]IEnumerable<IManyToOnePart<FeetInchesPart>> parts)
        {
            if (parts == null) throw new ArgumentNullException("parts");

            // Starts as null so that when no part parses, the result is "no height" rather than 0.
            // One parsed part is enough for a value.
            int? result = null;
            foreach (var part in parts)
            {
                int pValue;
                // Text that does not parse is skipped rather than failing the whole group, so the
                // other part can still contribute.
                if (!Parse.TryParse(part.Value, out pValue))
                    continue; // They haven't entered value yet

                switch (part.Part)
                {
                    case FeetInchesPart.Feet:
                        // Parts are added, not assigned, so a repeated part is summed. For
                        // example, 5 feet and 7 inches gives 60 + 7 = 67.
                        result = (result ?? 0) + (pValue * 12);
                        break;

                    case FeetInchesPart.Inches:
                        // Inches are not limited to 0–11. For example, 5 feet 14 inches gives 74,
                        // which splits back as 6 feet 2 inches.
                        result = (result ?? 0) + pValue;
                        break;

                    default:
                        // Any part kind other than feet or inches stops the whole combine.
                        throw new InvalidOperationException(string.Format("Unhandled value '{0}'", part.Part));
                }
            }

            return result;
        }

        protected override string GetCurrentPartValue(int? value)
        {
            string result = null;
            // Null stays null for both parts, so an empty height leaves both inputs blank.
            if (value.HasValue)
            {
                switch (Part)
                {
                    case FeetInchesPart.Feet:
                        // Integer division truncates toward zero: 67 / 12 = 5.
                        result = (value.Value / 12).ToString();
                        break;

                    case FeetInchesPart.Inches:
                        // 67 % 12 = 7, so the two parts rebuild the combined value. A negative
                        // total gives a negative remainder, so -13 splits into -1 and -1.
                        result = (value.Value % 12).ToString();
                        break;

                    default:
                        throw new InvalidOperationException(string.Format("Unhandled value '{0}'", Part));
                }
            }

            return result;
        }
    }
}
