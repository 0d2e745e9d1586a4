/*
 * Sets the layout type of a valued layout to the simple name of its type argument. Example:
 * ValuedLayout<ComboBox> gives "ComboBox", and a generic argument gives a name such as "List`1".
 */
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface
{
    public abstract class ValuedLayout<T> : ValuedLayout
    {
        protected override string LayoutType
        {
            get
            {
                return typeof(T).Name;
            }
        }
    }
}
