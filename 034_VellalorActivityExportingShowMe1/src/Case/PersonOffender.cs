using System.Collections.Generic;

namespace Vellalor.Activity.Exporting.ShowMe_1_1.Case
{
    /// <summary>
    /// A person linked to incidents. Through IOffender, its incidents' cycle numbers are written as
    /// AFIS identifications.
    /// </summary>
    public class PersonOffender : Person, IOffender
    {

        private List<Incident> _incidents = new List<Incident>();

        /// <summary>
        /// Gets a reference to the collection of incidents the person is associated with.
        /// </summary>
        public List<Incident> Incidents => _incidents;

    }
}
