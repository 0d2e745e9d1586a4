/*
 * Common shape for case parties: the addresses they hold and whether they are a person or an
 * organization.
 */
using System.Collections.Generic;

namespace Vellalor.Activity.Exporting.ShowMe_1_1.Case
{
    public interface IEntity
    {
        List<Location> Addresses { get; }
        bool IsPerson { get; }

        bool IsOrganization { get; }
    }
}
