namespace Vellalor.digiTICKET.Modules.InputElements
{
    //Disable stylecop warnings in this file
	#pragma warning disable
    public enum DataType
    {
        /// <summary>
        /// Values are implicit from zero; adding a member anywhere but the end renumbers those
        /// after it.
        /// </summary>
        AlphaNumeric,
        Alpha,
        Numeric,
        Date,
        Bool,
        Parameter
    }
    //Final disabled of stylecop warnings in this file
	#pragma warning restore
}
