/*
 * Marks assemblies or classes with a validity flag and reads it back by reflection. GetIsValid
 * counts a type without the attribute as valid; if the attribute is applied one or more times, the
 * type is valid when any of those marks reports true.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Vellalor.Activity.digiTICKET.Utilities.Attributes
{
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class IsValidAttribute : Attribute
    {
        private bool _IsValid;

        public virtual bool IsValid
        {
            get { return _IsValid; }
        }

        public IsValidAttribute(bool isValid)
        {
            _IsValid = isValid;
        }

        /// <summary>
        /// This constructor leaves _IsValid false, so a subclass that uses it must override IsValid
        /// to report true.
        /// </summary>
        protected IsValidAttribute() { }

        public static bool GetIsValid(Type type)
        {
            var retval = true;
            var items = ExtensionMethods.GetCustomAttributes<IsValidAttribute>(type, false);
            if (items.Length > 0)
            {
                retval = items.Any(x => x.IsValid);
            }
            return retval;
        }
    }
}
