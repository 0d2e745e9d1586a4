/*
 * Flags for the shape of export input, powers of two so they combine.
 */
using System;
namespace Vellalor.digiTICKET.Data.DataFramework
{
    [Flags]
    public enum ExporterPreTransformStructure
    {
        None                = 0,
        IsSingleIncident    = 1,
        IsSingleTicket      = 2,
        IncludeAllTickets   = 4,
    }
}
