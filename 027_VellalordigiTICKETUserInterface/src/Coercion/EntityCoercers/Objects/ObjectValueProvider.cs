/*
 * Decides whether a named value on an object can be coerced by reflecting over the object's
 * runtime type for a public instance property with that name.
 */
using System.Reflection;
using System.ServiceModel;

namespace Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers.Objects
{
    internal class ObjectValueProvider<TOwner> : ICoercibleValueProvider<TOwner>
        where TOwner : IExtensibleObject<TOwner>
    {
        #region  ICoercibleValueProvider<TOwner> Members

        public bool TryCreate(TOwner associatedObject, string name, out CoercibleValues.ICoercibleValue<TOwner> result)
        {
            // With no object yet, a value is created for any name. With an object, only a matching
            // public instance property yields one; otherwise result is null and false is returned.
            if (!Equals(associatedObject, default(TOwner)))
            {
                if (associatedObject.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public) != null)
                {
                    result = new CoercibleObjectValue<TOwner>(name);
                }
                else
                {
                    result = null;
                }
            }
            else
            {
                result = new CoercibleObjectValue<TOwner>(name);
            }
            return (result != null);
        }

        #endregion  #region ICoercibleValueProvider<TOwner> Members
    }
}
