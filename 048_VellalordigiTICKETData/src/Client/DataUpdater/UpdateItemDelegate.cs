/*
 * Declares a void callback that receives a nullable integer user id.
 */
namespace Vellalor.digiTICKET.Data.Client.DataUpdater
{
    public delegate void UpdateItemDelegate(int? userId);
}
