/*
 * Holds a Parameter value, and converts it with a type converter built from the parameter category
 * given at construction. Both constructors pass through to the base input and store the category.
 */
using System.ComponentModel;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities.Binding;

namespace Vellalor.digiTICKET.Modules.InputInfos
{
    public class ParameterInputInfo : InputInfo<Parameter>
    {
        private readonly string _parameterCategory;
        private TypeConverter _TypeConverter;

        protected override TypeConverter TypeConverter
        {
            get
            {
                // Built on first access and reused afterwards.
                if (_TypeConverter == null)
                {
                    _TypeConverter = new InputInfo.ParameterTypeConverter(_parameterCategory);
                }

                return _TypeConverter;
            }
        }

        public ParameterInputInfo(string name, string parameterCategory, IModuleInternal module)
            : base(name, module)
        {
            _parameterCategory = parameterCategory;
        }

        public ParameterInputInfo(string name, string parameterCategory, IModuleInternal module, DataBinding binding)
            : base(name, module, binding)
        {
            _parameterCategory = parameterCategory;
        }
    }
}
