/*
 * Holds the group's description as a column declared with a 255-character length limit. The setter
 * stores a new value and raises a Description change notice only when it differs by string
 * equality, so assigning the same value is silent.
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
        /// Gets or sets the Description.
        /// </summary>
		[Column()]
		[StringLength(255)]
		public string Description
		{
			get { return this._Description; }
			set
				{
					if (this._Description != value)
					{
						this._Description = value;
						this.OnPropertyChanged<Group>(DESCRIPTION);
					}
				}
		}



		#endregion

	#region Private Fields

		private string _Description;
		#endregion
	}
}
