/*
 * Groups a person's name fields and address fields into one input-info collection. It builds both
 * child collections from the given module and field values, then registers them as children of the
 * base collection. Equality and copying both work child by child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;

namespace Vellalor.digiTICKET.Modules.InputInfos
{
    public class CommonPersonInputInfos : InputInfoCollection, IEquatable<CommonPersonInputInfos>
    {
        #region Properties

        public CommonNameInputInfos Name { get; private set;}

        public CommonAddressInputInfos Address { get; private set; }

        #endregion Properties

        #region Constructors

        public CommonPersonInputInfos(IModuleInternal module,
                                      string last,
                                      string first,
                                      string middle,
                                      string suffix,
                                      string line1,
                                      string city,
                                      string state,
                                      string zip) :
            base(module) {

            Name = new CommonNameInputInfos(module, last, first, middle, suffix);
            Address = new CommonAddressInputInfos(module, line1, city, state, zip);
            Add(Name);
            Add(Address);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// A null other yields false. Otherwise both the name and address children must compare
        /// equal through ChildEquals.
        /// </summary>
        public bool Equals(CommonPersonInputInfos other)
        {
            return other != null && ChildEquals(Name, other.Name) && ChildEquals(Address, other.Address);
        }

        /// <summary>
        /// Each child is copied only when it is non-null and holds at least one entry, so an empty
        /// source child leaves the matching target child untouched. The target must be non-null
        /// whenever a copy happens.
        /// </summary>
        public void CopyTo(CommonPersonInputInfos target) {
            if (Name != null && Name.Any()) {
                Name.CopyTo(target.Name);
            }
            if (Address != null && Address.Any()) {
                Address.CopyTo(target.Address);
            }
        }

        #endregion Methods
    }
}
