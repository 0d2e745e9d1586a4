namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes {

    /// <summary>Types of relation between this column and the actual data model.</summary>
    public enum RelatedColumnType {
        /// <summary>
        /// Members are numbered by position, so reordering changes their numeric values.
        /// </summary>
        OneToOne,
        OneToMany,
        ManyToOne,
        ManyToMany
    }

}
