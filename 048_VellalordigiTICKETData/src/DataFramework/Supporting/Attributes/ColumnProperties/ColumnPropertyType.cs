namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties {

    /// <summary>Defines what type of property a column is.</summary>
    public enum ColumnPropertyType {
        Normal,
        /// <summary>
        /// Members are numbered by position, so inserting one changes the later numeric values.
        /// </summary>
        PrimaryKey,
        DataFramework,
        DataFrameworkCollection,
        Core
    }

}
