/*
 * Holds the group's name, declared as a column with a 50-character length limit. The setter raises
 * a Name change notice only when the new value differs, compared by ordinal string equality.
 */
#region Using Clauses

using System.ComponentModel.DataAnnotations;

using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;

#endregion

namespace Vellalor.digiTICKET.Data.DataFramework
{
	partial class Group
	{
		 

		#region Properties
		
		/// <summary>
        /// Gets or sets the Name.
        /// </summary>
		[Column()]
		[StringLength(50)]
		public string Name
		{
			get { return this._Name; }
			set
				{
					if (this._Name != value)
					{
						this._Name = value;
						this.OnPropertyChanged<Group>(NAME);
					}
				}
		}
		 
		#endregion

	#region Private Fields

		private string _Name;
		#endregion

	}
}
