using System;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController
{
  /// <summary>Class NonExcludedImageIndexConverter inherits from ImageIndex Converter and returns false for the IncludeNoneAsStandardValue property to 
  /// exclude a string value of 'none' in the drop down list of available images (from an imageList) .  Designed for use with a XxxxxController.</summary>
  internal sealed class NoneExcludedImageIndexConverter : ImageIndexConverter
  {
    /// <summary>
    /// Returning false drops the "(none)" entry from the standard values, so only real image
    /// indices are offered.
    /// </summary>
    protected override Boolean IncludeNoneAsStandardValue
    {
      get { return false; }
    }
  }
}
