/*
 * Builds groups, maps their primary key, and moves their fields to and from XML. The constructor
 * always creates the Filters and GroupUsers child collections. When the matching TemplateParts
 * flag is set, it also seeds each collection with one template child built from the same flags.
 * WriteXml and SetValueFromXml use the same element names, so a written group reads back field by
 * field. The nested Where class names table fields.
 */
#region Using Clauses

using System.Collections.Generic;

using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;

#endregion

namespace Vellalor.digiTICKET.Data.DataFramework
{
	partial class Group
	{

        #region Constructors
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Group"/> class.
		/// </summary>
        public Group() : this(TemplateParts.None) { }
        
		/// <summary>
		/// Initializes a new instance of the <see cref="Group"/> class.
		/// </summary>
		/// <param name="templateParts">The template parts.</param>
        public Group(TemplateParts templateParts)
        { 
            
            // The collections are created before any flag check, so they are never null, even for
            // TemplateParts.None.
            Filters = 
                new Vellalor.digiTICKET.Utilities.Collections.ChildCollection<IGroup, Filter>(this);
			// With GroupFilters set, one Filter is added, and the same flags are passed on to the
			// Filter constructor.
			if ((templateParts & TemplateParts.GroupFilters) == TemplateParts.GroupFilters)
			{
				Filters.Add(new Filter(templateParts)); 
			}
            
            GroupUsers = 
                new Vellalor.digiTICKET.Utilities.Collections.ChildCollection<IGroup, GroupUser>(this);
			if ((templateParts & TemplateParts.GroupGroupUsers) == TemplateParts.GroupGroupUsers)
			{
				GroupUsers.Add(new GroupUser(templateParts)); 
			}

        }
        
        #endregion

		#region DataFrameworkObject Overrides
		
		/// <summary>
		/// A GroupId of 0 maps to a null key and back: reading gives null for 0, and setting null
		/// stores 0 through GroupId, raising a change notice only if the value changes.
		/// </summary>
		protected override object PKeyValue
		{
			get { return _GroupId == default(int) ? (object)null : _GroupId; }
			set { GroupId = (int?)value ?? default(int); }
		}		
		#endregion

	#region Xml Persistence Overrides
		/// <summary>
		/// Writes the properties to the XML writer.
		/// </summary>
		/// <param name="writer">The XML writer.</param>
		protected override void WriteXml(System.Xml.XmlWriter writer)
		{
			// Private fields are written directly, so the Parent object and Path are not stored;
			// ParentGroupId alone carries the link.
			writer.AddItem(GROUP_ID, this._GroupId);
			writer.AddItem(FILTERS, this.Filters);
			writer.AddItem(GROUP_USERS, this.GroupUsers);
			writer.AddItem(PARENT_GROUP_ID, this._ParentGroupId);
			writer.AddItem(NAME, this._Name);
			writer.AddItem(DESCRIPTION, this._Description);
			base.WriteXml(writer);
		}
		
		/// <summary>
		/// Sets the property value based on the parsed XML.
		/// </summary>
		/// <param name="reader">The XML reader.</param>
		protected override void SetValueFromXml(System.Xml.XmlReader reader)
		{
			// Reading assigns private fields, so no property-change notices are raised; FILTERS
			// and GROUP_USERS clear existing children first, so seeded template children are
			// replaced, not added to.
			switch (reader.Name)
			{
				case GROUP_ID:
					this._GroupId = reader.ReadElementContentAsInt();
					break;
				case FILTERS:
					Filters.Clear();
					Filters.AddRange(reader.ReadElementContentAsEnumerable<Filter>());
					break;
				case GROUP_USERS:
					GroupUsers.Clear();
					GroupUsers.AddRange(reader.ReadElementContentAsEnumerable<GroupUser>());
					break;
				case PARENT_GROUP_ID:
					this._ParentGroupId = reader.ReadElementContentAsInt();
					break;
				case NAME:
					this._Name = reader.ReadElementContentAsString();
					break;
				case DESCRIPTION:
					this._Description = reader.ReadElementContentAsString();
					break;
				default:
					base.SetValueFromXml(reader);
					break;
			}
		}
		#endregion

	#region XmlPrintConvertible Overrides

		/// <summary>
		/// The print form writes the cached parent object and the computed path instead of
		/// ParentGroupId, and leaves out GroupUsers.
		/// </summary>
		protected override void WritePrintXml(System.Xml.XmlWriter writer)
		{
			writer.AddItem(GROUP_ID, _GroupId);
			writer.AddPrintItem(FILTERS, Filters);
			writer.AddPrintItem(PARENT, Parent);
			writer.AddItem(NAME, _Name);
			writer.AddItem(DESCRIPTION, _Description);
			writer.AddItem(PATH, Path);
			base.WritePrintXml(writer);
		}
		#endregion
		
        #region Static Methods
		
		/// <summary>
		/// Gets the template.
		/// </summary>
		/// <returns></returns>
		public static Group GetTemplate()
        {
            return new Group(TemplateParts.None);
        }
        
		/// <summary>
		/// Gets the template.
		/// </summary>
		/// <param name="templateParts">The template parts.</param>
		/// <returns></returns>
		public static Group GetTemplate(TemplateParts templateParts)
        {
            return new Group(templateParts);
        }
		
		#endregion

		#region Constants

		/// <summary>
		/// GROUP_ID and PATH are internal, so other classes in the assembly can use these names.
		/// </summary>
		internal const string GROUP_ID = "GroupId";
		private const string FILTERS = "Filters";
		private const string GROUP_USERS = "GroupUsers";
		private const string PARENT_GROUP_ID = "ParentGroupId";
		private const string PARENT = "Parent";
		private const string NAME = "Name";
		private const string DESCRIPTION = "Description";
		internal const string PATH = "Path";

		#endregion Constants 

        #region WhereTable

		/// <summary>
		/// Each property asks Table&lt;Group&gt; for the field with the given column name.
		/// </summary>
		public class Where
		{
		    public static Field GroupId { get { return Table<Group>.Field(GROUP_ID); } }
		    public static Field ParentGroupId { get { return Table<Group>.Field(PARENT_GROUP_ID); } }
		    public static Field Name { get { return Table<Group>.Field(NAME); } }
		    public static Field Description { get { return Table<Group>.Field(DESCRIPTION); } }
		    public static Field ModifiedBy { get { return Table<Group>.Field("ModifiedBy"); } }
		    public static Field ModifiedDate { get { return Table<Group>.Field("ModifiedDate"); } }
		    public static Field Active { get { return Table<Group>.Field("Active"); } }
		}
		#endregion //WhereTable
		}
}
