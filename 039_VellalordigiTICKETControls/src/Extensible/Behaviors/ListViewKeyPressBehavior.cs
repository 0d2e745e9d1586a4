/*
 * Declares an empty internal class that has no members.
 */
namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  internal class ListViewKeyPressBehavior
  { }
}
