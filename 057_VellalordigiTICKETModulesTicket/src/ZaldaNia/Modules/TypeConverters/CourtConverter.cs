using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Modules.Ticket.ZaldaNia.Modules.TypeConverters
{
    /// <summary>Converts a <see cref="ICourt"/> into a <see cref="String"/> and vice versa.</summary>
    // ReSharper disable once ClassNeverInstantiated.Global
    [UsedImplicitly]
    internal class CourtConverter : CustomTypeConverter<ICourt>
    {
        /// <summary>Attempts to convert the specified value into a result.</summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">The value to convert into a result.</param>
        /// <param name="result">The result to which to convert <paramref name="value"/>.</param>
        /// <returns>
        /// Whether or not the conversion succeeded.
        /// </returns>
        /// <exception cref="T:System.NotSupportedException">
        /// The conversion cannot be performed.
        /// </exception>
        public override Boolean TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, ICourt value, out String result)
        {
            // A null court yields a null key, so the conversion reports failure rather than
            // throwing.
            result = null;
            if (value != null)
                result = value.CourtType.Key;
            // A court whose CourtType key is null also counts as a failed conversion.
            return result != null;
        }

        /// <summary>Attempts to convert the specified value into a result.</summary>
        /// <param name="context">A <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">The value to convert into a result.</param>
        /// <param name="result">The result to which to convert <paramref name="value"/>.</param>
        /// <returns>
        /// Whether or not the conversion succeeded.
        /// </returns>
        /// <exception cref="T:System.NotSupportedException">
        /// The conversion cannot be performed.
        /// </exception>
        public override Boolean TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, String value, out ICourt result)
        {
            // Starts with an empty Court so that a null or empty key returns true with a blank
            // court instead of failing.
            result = new Court();
            if (!String.IsNullOrEmpty(value))
                result = CourtCache.Default.Lookup(value).FirstOrDefault();
            return result != null;
        }
    }
}
