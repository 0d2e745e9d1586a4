using System.Collections.ObjectModel;

namespace Vellalor.digiTICKET.Controls.PropertyGrid2.AttributeProviders
{
  /// <summary>
  /// Ordered list of attribute rules bound to one property identifier, which is fixed at
  /// construction.
  /// </summary>
  public sealed class AttributeRuleCollection : Collection<AttributeRule>
  {
    /// <summary>
    /// Gets or sets the property identifier.
    /// </summary>
    /// <value>
    /// The property identifier.
    /// </value>
    internal IPropertyIdentifier PropertyIdentifier { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="AttributeRuleCollection"/> class.
    /// </summary>
    /// <param name="propertyIdentifier">The property identifier.</param>
    public AttributeRuleCollection(IPropertyIdentifier propertyIdentifier)
    {
      // Kept as given; a null identifier is not rejected here.
      this.PropertyIdentifier = propertyIdentifier;
    }
  }
}
