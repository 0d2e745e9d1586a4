/*
 * Exposes, as an attribute on an assembly or class, the validity that IsValidAttribute.GetIsValid
 * reports for another type given at construction. The IsValid getter computes that value on first
 * read through EnsureIsValidSet and keeps it in the instance fields, so later reads return the
 * stored result without querying again.
 */
namespace Vellalor.digiTICKET.Utilities.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple=true, Inherited=false)]
    public class IsValidIfExtensionsExistAttribute : IsValidAttribute
    {
        #region Fields (3)

        private readonly Type _ExtensibleObjectType;
        private Boolean _GotIsValid;
        private Boolean _IsValid;

        #endregion

        #region Constructors (1)

        public IsValidIfExtensionsExistAttribute(Type extensibleObjectType)
        {
            if (extensibleObjectType == null)
                throw new ArgumentNullException("extensibleObjectType");
            this._ExtensibleObjectType = extensibleObjectType;
        }

        #endregion

        #region Properties (1)

        public override Boolean IsValid
        {
            get
            {
                this.EnsureIsValidSet();
                return this._IsValid;
            }
        }

        #endregion

        #region Methods (1)

        // Private Methods (1) 

        private void EnsureIsValidSet()
        {
            // _GotIsValid separates "not yet computed" from a computed false, so a false result is
            // kept as well and not computed again.
            if (!this._GotIsValid)
            {
                this._IsValid = IsValidAttribute.GetIsValid(this._ExtensibleObjectType);
                this._GotIsValid = true;
            }
        }

        #endregion
    }

}
