/*
 * Checks that a docket's working ticket and incident counts survive a round trip through
 * PersistentData into a new docket for the same court.
 */
using Vellalor.digiTICKET.Data.DataObjects;
using Xunit;

namespace Data.Tests
{
    public class CourtDocketTests
    {
        [Fact]
        public void PendingWorkingCountsAreRestoredFromTheirPersistentData()
        {
            var docket = new CourtDocket { CourtId = 4, WorkingTicketCount = 3, WorkingIncidentCount = 2 };

            var restored = new CourtDocket { CourtId = 4, PersistentData = docket.PersistentData };

            Assert.Equal(3, restored.WorkingTicketCount);
            Assert.Equal(2, restored.WorkingIncidentCount);
        }
    }
}
