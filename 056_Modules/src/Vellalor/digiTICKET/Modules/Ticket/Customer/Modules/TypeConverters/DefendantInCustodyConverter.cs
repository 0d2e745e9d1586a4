using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.TypeConverters
{
    /// <summary>
    /// The custody checkbox: its text is a boolean, and empty text means not in custody.
    /// </summary>
    public class DefendantInCustodyConverter : BooleanConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return string.IsNullOrEmpty(value as string) ? false : base.ConvertFrom(context, culture, value);
        }
    }
}
