namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Views
{
  /// <summary>
  /// Placeholder class for implementing documentation for this namespace
  /// </summary>
  internal class NamespacePlaceholder
  { }
}
