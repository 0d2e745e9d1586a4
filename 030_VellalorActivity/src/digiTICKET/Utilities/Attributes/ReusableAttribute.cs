/*
 * Flags a class as reusable or not and reads the flag back by reflection. The parameterless form
 * marks a class reusable, and a type without the attribute counts as not reusable.
 */
using System;

namespace Vellalor.Activity.digiTICKET.Utilities.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ReusableAttribute : Attribute
    {
        public bool IsReusable { get; private set; }

        public ReusableAttribute()
            : this(true)
        { }

        public ReusableAttribute(bool isReusable)
        {
            IsReusable = isReusable;
        }

        /// <summary>
        /// Returns true only when the attribute is present and its flag is true.
        /// </summary>
        public static bool GetIsReusable(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            else
            {
                var attribute = ExtensionMethods.GetCustomAttribute<ReusableAttribute>(type);
                return attribute != null && attribute.IsReusable;
            }
        }
    }
}
