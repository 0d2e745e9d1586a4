namespace Vellalor.Activity
{
  /// <summary>
  /// Provides a way to access a name.
  /// </summary>
  public interface IActivityKey
  {
    /// <summary>
    /// Used as the unique key in name-keyed collections.
    /// </summary>
    string Name { get; }
  }
}
