/*
 * An entity that also carries incidents, from which Person's writer adds AFIS identifications.
 */
using System.Collections.Generic;

namespace Vellalor.Activity.Exporting.ShowMe_1_1.Case
{
    public interface IOffender : IEntity
    {
        List<Incident> Incidents { get; }

    }
}
