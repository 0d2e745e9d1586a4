/*
 * Internal three-level setting whose default value 0 is None.
 */
namespace Vellalor.digiTICKET.Modules.Security
{
    internal enum TicketBookInclusion
    {
        None,
        ForThisDevice,
        ForAnyDevice,
    }
}
