/*
 * Holds two shared static lookup tables that map a string code or name to an integer index.
 */
#region Usings
using System.Collections.Generic;
#endregion

internal class InputLookups
{
    #region Static Fields

    internal static Dictionary<string, int> CodeIndexes;
    internal static Dictionary<string, int> NameIndexes;

    #endregion
} //InputLookups
