using System;
using System.Collections.Generic;
using System.Reflection;

namespace Vellalor.Activity.Instantiables
{
    /// <summary>
    /// A factory class to create Activity instances.
    /// </summary>
    internal static class ActivityFactory
    {
        /// <summary>
        /// Creates an Activity instance.
        /// </summary>
        /// <param name="activityType">The activity type.</param>
        /// <param name="activitySettings">The activity settings.</param>
        /// <returns>The activity.</returns>
        /// <exception cref="System.ArgumentNullException">Exception generated if parameter's value is null.<br/>Parameter: activityType</br></exception>
        /// <exception cref="System.ArgumentNullException">Exception generated if parameter's value is null.<br/>Parameter:activitySettings</br></exception>
        /// <exception cref="System.NotSupportedException">Exception generated property name was not found within activity type</exception>
        public static IActivity Create(Type activityType, IDictionary<string, string> activitySettings)
        {
            if (activityType == null)
            {
                throw new ArgumentNullException(nameof(activityType));
            }
            if (activitySettings == null)
            {
                throw new ArgumentNullException(nameof(activitySettings));
            }

            // The cast assumes activityType implements IActivity and has a public parameterless
            // constructor; otherwise creation or the cast throws before any setting is applied.
            var retVal = (IActivity)Activator.CreateInstance(activityType);

            foreach (var kv in activitySettings)
            {
                // Keys must match a public instance property name exactly, since the lookup uses
                // the default case-sensitive match.
                var propertyInfo = activityType.GetProperty(kv.Key, BindingFlags.Public | BindingFlags.Instance);

                // Throw if property not found on type.
                if (propertyInfo == null)
                {
                    throw new NotSupportedException(string.Format("Property \"{0}\" not found on type \"{1}\"", kv.Key, activityType));
                }

                var value = kv.Value;

                // Use the underlying type if nullable
                var target = Nullable.GetUnderlyingType(propertyInfo.PropertyType) ?? propertyInfo.PropertyType;

                // Nullable targets are unwrapped first, so an int? property converts the text as
                // int, and a null value reaches it as null.
                object targetValue;
                // Enum.Parse accepts a member name or its numeric text; a null value throws here
                // instead of leaving the property unset.
                if (target.IsEnum)
                {
                    // Enumerate targets are handled apart.
                    targetValue = Enum.Parse(target, value);
                }
                else
                {
                    // Convert.ChangeType uses the current culture, so decimal and date text must
                    // match the culture of the running thread.
                    targetValue = value == null ? null : Convert.ChangeType(value, target);
                }

                // Set property value
                propertyInfo.SetValue(retVal, targetValue);
            }

            return retVal;
        }
    }
}
