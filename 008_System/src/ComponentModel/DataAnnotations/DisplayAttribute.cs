/*
 * Attribute holding display metadata for a member: five localizable strings (name, short name,
 * description, prompt, group name), two optional flags, an optional order and a resource type. The
 * bool and int settings are nullable so an unset value is told apart from false or zero; their
 * properties throw when unset, while the Get methods return null. String properties read and write
 * the stored LocalizableString values, whereas the Get methods return their localized form, and
 * setting ResourceType passes it on to every LocalizableString.
 */
using System.Globalization;

namespace System.ComponentModel.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property |
                    AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public sealed class DisplayAttribute : Attribute
    {
        /// <summary>
        /// Each LocalizableString is created with the name of the property it backs, and all five
        /// are built at construction, so the string properties never meet a null holder.
        /// </summary>
        private LocalizableString _Description = new LocalizableString("Description");
        private LocalizableString _GroupName = new LocalizableString("GroupName");
        private LocalizableString _Name = new LocalizableString("Name");
        private LocalizableString _Prompt = new LocalizableString("Prompt");
        private LocalizableString _ShortName = new LocalizableString("ShortName");
        /// <summary>
        /// Null means never set; any assignment through a property, even false or 0, makes the
        /// value set.
        /// </summary>
        private bool? _AutoGenerateField;
        private bool? _AutoGenerateFilter;
        private int? _Order;
        private Type _ResourceType;
        public bool AutoGenerateField
        {
            get
            {
                // Reading an unset flag throws InvalidOperationException; callers that may meet an
                // unset value should use GetAutoGenerateField, which returns null instead.
                if (!_AutoGenerateField.HasValue)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Property '{0}' not set", new object[]
                    {
                        "AutoGenerateField", 
                        "GetAutoGenerateField"
                    }));
                }
                return _AutoGenerateField.Value;
            }
            set
            {
                _AutoGenerateField = new bool?(value);
            }
        }
        public bool AutoGenerateFilter
        {
            get
            {
                if (!_AutoGenerateFilter.HasValue)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Property '{0}' not set", new object[]
                    {
                        "AutoGenerateFilter", 
                        "GetAutoGenerateFilter"
                    }));
                }
                return _AutoGenerateFilter.Value;
            }
            set
            {
                _AutoGenerateFilter = new bool?(value);
            }
        }
        public string Description
        {
            get
            {
                return _Description.Value;
            }
            set
            {
                // Assigning the current value again is a no-op, so the LocalizableString is only
                // written on a real change.
                if (_Description.Value == value)
                {
                    return;
                }
                _Description.Value = value;
            }
        }
        public string GroupName
        {
            get
            {
                return _GroupName.Value;
            }
            set
            {
                if (_GroupName.Value == value)
                {
                    return;
                }
                _GroupName.Value = value;
            }
        }
        public string Name
        {
            get
            {
                return _Name.Value;
            }
            set
            {
                if (_Name.Value == value)
                {
                    return;
                }
                _Name.Value = value;
            }
        }
        public int Order
        {
            get
            {
                // Same rule as the flags: an unset Order throws here, while GetOrder returns null.
                if (!_Order.HasValue)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Property '{0}' not set", new object[]
                    {
                        "Order", 
                        "GetOrder"
                    }));
                }
                return _Order.Value;
            }
            set
            {
                _Order = new int?(value);
            }
        }
        public string Prompt
        {
            get
            {
                return _Prompt.Value;
            }
            set
            {
                if (_Prompt.Value == value)
                {
                    return;
                }
                _Prompt.Value = value;
            }
        }
        public Type ResourceType
        {
            get
            {
                return _ResourceType;
            }
            set
            {
                // Skipping an unchanged type avoids re-assigning it to the five holders.
                if (_ResourceType == value)
                {
                    return;
                }
                _ResourceType = value;
                // Every LocalizableString gets the same type, so all Get methods resolve against
                // one resource type; a holder left out here would keep the old type.
                _ShortName.ResourceType = value;
                _Name.ResourceType = value;
                _Description.ResourceType = value;
                _Prompt.ResourceType = value;
                _GroupName.ResourceType = value;
            }
        }
        public string ShortName
        {
            get
            {
                return _ShortName.Value;
            }
            set
            {
                if (_ShortName.Value == value)
                {
                    return;
                }
                _ShortName.Value = value;
            }
        }
        public bool? GetAutoGenerateField()
        {
            return _AutoGenerateField;
        }
        public bool? GetAutoGenerateFilter()
        {
            return _AutoGenerateFilter;
        }
        public string GetDescription()
        {
            // Unlike the Description property, which returns the stored value, this returns what
            // the LocalizableString resolves, which may use ResourceType.
            return _Description.GetLocalizableValue();
        }
        public string GetGroupName()
        {
            return _GroupName.GetLocalizableValue();
        }
        public string GetName()
        {
            return _Name.GetLocalizableValue();
        }
        public int? GetOrder()
        {
            return _Order;
        }
        public string GetPrompt()
        {
            return _Prompt.GetLocalizableValue();
        }
        public string GetShortName()
        {
            // Falls back to the name when the short name resolves to null, so with no short name
            // resolved the result is whatever GetName returns.
            return _ShortName.GetLocalizableValue() ?? GetName();
        }
    }
}
