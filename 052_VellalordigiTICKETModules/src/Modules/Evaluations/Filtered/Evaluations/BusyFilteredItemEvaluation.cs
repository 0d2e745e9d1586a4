/*
 * Shows a busy indication while a new filter is applied. The indication is labelled with this
 * evaluation's name.
 */
using System;
using System.Collections.Generic;

using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.Evaluations
{
  public class BusyFilteredItemEvaluation : FilteredItemEvaluation
  {
    public BusyFilteredItemEvaluation( Type evaluationItemValueType, FilteredItemCollection filteredItems )
      : base( evaluationItemValueType, filteredItems )
    {
    }

    protected override void OnSetFilter( IEnumerable<int> ids )
    {
      // The using block disposes the busy handle even if the base filtering throws.
      using ( BusyHandler.Default.CreateHandler(String.Format("{0}.OnSetFilter", this.Name)) )
      {
        base.OnSetFilter( ids );
      }
    }
  }
}
