/*
 * Context object for converters that swaps a scanned field value for the replacement configured in
 * the DL scanning value mappings. The mappings are read from Configuration.Current in two ways:
 * lazily into a cached per-field dictionary, and afresh into DlScannedValueOverrides on every
 * replacement lookup. The ITypeDescriptorContext members return null or throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Helpers;
using ConfigurationSettings = Vellalor.digiTICKET.Configuration.ConfigurationSettings;

namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
    /// <summary>
    /// A DataTemplate.ValueContext;
    /// DataContext that Converters can access via DataContext.Context
    /// </summary>
    public class ValueContext : ITypeDescriptorContext, IReplaceableValueContext<String>, IInputInfoSetContext
    {

        private IDictionary<string, IDictionary<string, string>> _ValueMappingDictionary;
        public Dictionary<string, KeyValuePair<string, string>> DlScannedValueOverrides;

        /// <summary>
        /// Listener for when input info changes
        /// </summary>
        public virtual void OnInputSet(IInputInfo input)
        {

        }

        /// <summary>
        /// Built once on first read and then cached. It holds the mappings with a non-empty
        /// FromValue, grouped by DLField, with each FromValue mapped to its ToValue, all ignoring
        /// case. A repeated FromValue within one field makes ToDictionary throw.
        /// </summary>
        private IDictionary<string, IDictionary<string, string>> ValueMappingDictionary
        {
            get
            {
                if (_ValueMappingDictionary == null)
                {
                    _ValueMappingDictionary = Configuration.Configuration.Current.ClientShared.DLScanning.ValueMappings.Values
                        .Where(x => !String.IsNullOrEmpty(x.FromValue))
                        .GroupBy(x => x.DLField, StringComparer.OrdinalIgnoreCase).ToDictionary(x => x.Key, y => (IDictionary<string, string>)y.ToDictionary(z => z.FromValue, z => z.ToValue, StringComparer.OrdinalIgnoreCase));
                }

                return _ValueMappingDictionary;
            }
        }

        /// <summary>
        /// Rebuilds DlScannedValueOverrides from the current configuration on every call, using
        /// only enabled mappings. Enabled mappings of one DLField (ignoring case) are joined into
        /// one pair of '|'-separated lists, so each of them still replaces its values.
        /// </summary>
        public Boolean TryGetReplacementValue(string fieldName, string value, out string result)
        {
            result = String.Empty;


            DlScannedValueOverrides = new Dictionary<string, KeyValuePair<string, string>>(
                new Dictionary<string, KeyValuePair<string, string>>(
                    Configuration.Configuration.Current.ClientShared.DLScanning.ValueMappings.Values
                .Where(x => x.IsEnabled)
                .GroupBy(x => x.DLField, StringComparer.CurrentCultureIgnoreCase)
                .ToDictionary(x => x.Key, y => new KeyValuePair<string, string>(String.Join("|", y.Select(z => z.FromValue)), String.Join("|", y.Select(z => z.ToValue))), StringComparer.CurrentCultureIgnoreCase)));


            // An unknown field yields a default pair whose Key is null, so the check below fails
            // and the method returns false.
            var fieldMappingDictionary = DlScannedValueOverrides.FirstOrDefault(x => x.Key.Equals(fieldName, StringComparison.OrdinalIgnoreCase)).Value;

            if (!string.IsNullOrEmpty(fieldMappingDictionary.Key))
            {
                var keys = fieldMappingDictionary.Key.Split('|');
                var values = fieldMappingDictionary.Value.Split('|');

                // The counts differ when a FromValue or ToValue itself contains '|', which shifts
                // the split.
                if (keys.Length != values.Length)
                {
                    throw new InvalidOperationException("Replacement Keys and Values mismatch");
                }
                // Example: the field mappings (M, Male) and (F, Female) become the pair ("M|F",
                // "Male|Female"). Splitting zips them back together, and the value "f" then
                // matches "F" and yields "Female".
                var dl = keys.Select((t, index) => new KeyValuePair<string, string>(t, values[index]))
                    .ToList();


                // SingleOrDefault throws if two keys of the field match the value ignoring case. A
                // null value matches nothing.
                var valueMapping = dl.Where(x => x.Key.Equals(value, StringComparison.CurrentCultureIgnoreCase)).SingleOrDefault();
                // A match with an empty key or an empty replacement is treated as no replacement.
                if (!string.IsNullOrEmpty(valueMapping.Key) && !string.IsNullOrEmpty(valueMapping.Value))
                {
                    result = valueMapping.Value;
                }
            }
            // Success is judged by result alone, so only a non-empty replacement counts.
            return result != String.Empty;




        }


        #region ITypeDescriptorContext Members

        #region Not Supported

        /// <summary>
        /// The type-descriptor services are not offered: this method and the component-change calls
        /// throw, and the three properties below return null.
        /// </summary>
        public Object GetService(Type serviceType)
        {
            throw new NotSupportedException();
        }

        public IContainer Container
        {
            get { return null; }
        }


        public Object Instance
        {
            get { return null; }
        }


        public PropertyDescriptor PropertyDescriptor
        {
            get { return null; }
        }

        public void OnComponentChanged()
        {
            throw new NotSupportedException();
        }

        public Boolean OnComponentChanging()
        {
            throw new NotSupportedException();
        }

        #endregion

        #endregion
    }
}
