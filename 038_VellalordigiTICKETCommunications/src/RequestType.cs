/*
 * Kinds of request, with fixed values: select, save, sync, utility.
 */
namespace Vellalor.digiTICKET.Communications
{
    public enum RequestType
    {
        Select = 0,
        Save = 1,
        Sync = 2,
        Utility = 3
    }
}
