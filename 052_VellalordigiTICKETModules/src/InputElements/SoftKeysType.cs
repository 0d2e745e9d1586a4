namespace Vellalor.digiTICKET.Modules.InputElements
{
    //Disable stylecop warnings in this file
	#pragma warning disable
    internal enum SoftKeysType
    {
        /// <summary>
        /// EditMode is zero, so it is the default value of an uninitialised field of this type.
        /// </summary>
        EditMode,
        ViewMode
    }
    //Final disabled of stylecop warnings in this file
	#pragma warning restore
}
