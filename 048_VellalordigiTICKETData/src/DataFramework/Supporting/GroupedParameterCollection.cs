/*
 * Holds the grouped parameters of a data framework parent and drops a blank placeholder entry once
 * a real parameter arrives. Both the add path and the insert path call OnItemAdded after the base
 * list has stored the item, so the new item is already in the list when the check runs.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Utilities.Collections;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;
using Table = Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql.Table<Vellalor.digiTICKET.Data.DataFramework.GroupedParameter>;
using Field = Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql.Field;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting
{
    internal class GroupedParameterCollection : ChildList<IDataFramework, GroupedParameter>
    {
        public GroupedParameterCollection([NotNull] IDataFramework parent)
            : base(parent)
        {
            if (parent == null) 
                throw new ArgumentNullException("parent");
        }

        protected override int AddItem(GroupedParameter item)
        {
            int retVal = base.AddItem(item);
            this.OnItemAdded(item);
            return retVal;
        }

        protected override void InsertItem(int index, [NotNull] GroupedParameter item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            base.InsertItem(index, item);
            this.OnItemAdded(item);
        }

        private void OnItemAdded(GroupedParameter item)
        {
            //Automatically remove the blank parameters from the grouped parameters that we add to the list
            if (item.ParameterId != 0)
            {
                GroupedParameter blankParam;
                if (this.TryGetFirst(
                    x =>  x.PrimaryKeyValueIsNullOrEmpty() && x.ParameterId == 0, 
                    out blankParam))
                {
                    this.Remove(blankParam);
                }
            }
        }
    }
}
