/*
 * Holds the primary key; the setter raises a GroupId change notice only when the value differs.
 * Zero is special elsewhere: PKeyValue treats it as no key, and Equals falls back to reference
 * identity.
 */
#region Using Clauses


using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;

#endregion

namespace Vellalor.digiTICKET.Data.DataFramework
{
	partial class Group
	{
		 

		#region Properties
		
		/// <summary>
        /// Gets or sets the GroupId.
        /// </summary>
		[PrimaryKeyColumn]
		public int GroupId
		{
			get { return this._GroupId; }
			set
				{
					if (this._GroupId != value)
					{
						this._GroupId = value;
						this.OnPropertyChanged<Group>(GROUP_ID);
					}
				}
		}
		 
		#endregion

	#region Private Fields

		private int _GroupId;	
		#endregion

	}
}
