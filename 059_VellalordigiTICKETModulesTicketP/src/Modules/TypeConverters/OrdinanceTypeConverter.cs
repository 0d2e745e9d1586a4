/*
 * Converts an ordinance parameter to its key string and back. The reverse direction looks the key
 * up under the "OrdinanceCategories10" category of the shared parameter cache.
 */
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.TypeConverters;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Pellavel.Modules.TypeConverters
{
    public class OrdinanceTypeConverter : VisibleTypeConverterBase<IParameter>
    {
        public OrdinanceTypeConverter([NotNull] IInputElement element)
            : base(element)
        {          
            
        }

        protected override bool TryConvertVisibleFrom(ITypeDescriptorContext context, CultureInfo culture, IParameter value, out string result)
        {

            // A null parameter becomes a null string. The method still reports success, so this
            // direction never rejects a value.
            result = value != null ? value.Key : null;

            return true;
        }

        protected override bool TryConvertVisibleTo(ITypeDescriptorContext context, CultureInfo culture, 
            string value, out IParameter result)
        {
            // Null or empty text gives null without touching the cache. Any other text is looked
            // up by key, and whatever the lookup returns is passed back as a successful
            // conversion.
            result = !string.IsNullOrEmpty(value) ? ParameterCache.Default.Lookup("OrdinanceCategories10", value) : null;

            return true;
        }
    }

  
}
