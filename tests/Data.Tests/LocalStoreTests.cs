/*
 * Exercises the on-disk local store through LocalDataAccess: saving writes a file per record,
 * Select matches template objects, Delete removes files and returns a count, and aggregate selects
 * give one row of values. Tests that depend on the stored tickets or incidents first delete every
 * record of that type, because the store on disk outlasts each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;
using Xunit;

namespace Data.Tests
{
    public class LocalStoreTests
    {
        [Fact]
        public void SavedRecordIsEncryptedFoundByItsIndexAndDeleted()
        {
            LocalDataAccess.Save(new[] { new Device { DeviceId = 7, Name = "UNIT-7", Platform = "_990" } });

            // A device lands at DataPath/DatabaseName/Device/<DeviceId>.DTR, so device 7 is 7.DTR.
            var file = Path.Combine(AppConfig.DataPath, LocalDataAccess.DatabaseName, "Device", "7.DTR");
            Assert.True(File.Exists(file));
            // The name must not appear in the file's bytes read as UTF-8, so the record is not
            // kept as plain text.
            Assert.DoesNotContain("UNIT-7", Encoding.UTF8.GetString(File.ReadAllBytes(file)));

            // Only Name is set on the template, and the match returns the full record, DeviceId
            // and Platform included.
            var found = LocalDataAccess.Select(new[] { new Device { Name = "UNIT-7" } }).Single();
            Assert.Equal(7, found.DeviceId);
            Assert.Equal("_990", found.Platform);

            Assert.Equal(1, LocalDataAccess.Delete(new[] { new Device { DeviceId = 7 } }));
            Assert.False(File.Exists(file));
            Assert.Empty(LocalDataAccess.Select(new[] { new Device { Name = "UNIT-7" } }));
        }

        [Fact]
        public void SelectReturnsOnlyTheRecordsMatchingTheTemplate()
        {
            LocalDataAccess.Delete<Ticket>();
            LocalDataAccess.Save(new[]
            {
                new Ticket { TicketId = 1, CitationNumber = "A1", IsWarning = true },
                new Ticket { TicketId = 2, CitationNumber = "A2", IsWarning = false },
                new Ticket { TicketId = 3, CitationNumber = "A3", IsWarning = true },
            });

            var warnings = LocalDataAccess.Select(new[] { new Ticket { IsWarning = true } });

            Assert.Equal(new[] { "A1", "A3" }, warnings.Select(x => x.CitationNumber).OrderBy(x => x).ToArray());
        }

        [Fact]
        public void RepeatedAggregateQueryReadsTheSameValuesFromTheCache()
        {
            LocalDataAccess.Delete<Ticket>();
            LocalDataAccess.Save(new[] { new Ticket { TicketId = 1, Comments = new string('c', 300) } });

            // Min, Max and Count over all tickets: with one ticket and no CitationNumber the row
            // is null, the 300-character comment and 1.
            var first = LocalDataAccess.Select(new[] { new Ticket() }, Aggregate.Min("CitationNumber"), Aggregate.Max("Comments"), Aggregate.Count("TicketId")).Single();
            var second = LocalDataAccess.Select(new[] { new Ticket() }, Aggregate.Min("CitationNumber"), Aggregate.Max("Comments"), Aggregate.Count("TicketId")).Single();

            Assert.Equal(new object[] { null, new string('c', 300), 1 }, first);
            // Equal compares the two object arrays item by item, so the repeated query must match
            // in every value, the long comment included.
            Assert.Equal(first, second);
        }

        /// <summary>
        /// A scofflaw row whose State is column 4; IsMatch always answers None.
        /// </summary>
        public class Offender : Scofflaw
        {
            public override MatchType IsMatch(IDataFramework value) { return MatchType.None; }
            public string State { get { return GetValueOrNull(4); } }
        }

        [Fact]
        public void OffenderWithEmptyColumnsIsReadAndKeptLocally()
        {
            // c1..c3 empty: the server and WriteXml leave empty columns out
            var row = Serialization.Deserialize<Offender>(new StringReader("<Offender><Id>9</Id><c0>JO</c0><c4>TX</c4></Offender>"));
            LocalDataAccess.Save(new[] { row });
            // Column 4 must come back in its own position though columns 1 to 3 were absent from
            // the XML.
            Assert.Equal("TX", LocalDataAccess.Select(new[] { new Offender() }).Single(x => x.Id == "9").State);
        }

        [Fact]
        public void UnsyncedIncidentsAreKeptUnderTheirOwnKeys()
        {
            // Incidents carrying only an IncidentKey are stored, selected and deleted by that key.
            LocalDataAccess.Delete<Incident>();
            LocalDataAccess.Save(new[] { new Incident { IncidentKey = "K1" }, new Incident { IncidentKey = "K2" } });

            Assert.Equal(new[] { "K1", "K2" }, LocalDataAccess.Select<Incident>().Select(x => x.IncidentKey).OrderBy(x => x).ToArray());
            Assert.Equal(1, LocalDataAccess.Delete(new[] { new Incident { IncidentKey = "K1" } }));
            Assert.Equal("K2", LocalDataAccess.Select(new[] { new Incident { IncidentKey = "K2" } }).Single().IncidentKey);
        }

        [Fact]
        public void SavingNothingIsRefused()
        {
            Assert.ThrowsAny<ArgumentException>(() => LocalDataAccess.Save(new Device[0]));
        }

        [Fact]
        public void MinAndMaxPassOverATicketWithoutTheValue()
        {
            LocalDataAccess.Delete<Ticket>();
            LocalDataAccess.Save(new[]
            {
                new Ticket { TicketId = 1, CitationNumber = "A1" },
                new Ticket { TicketId = 2 },
                new Ticket { TicketId = 3, CitationNumber = "A3" },
            });

            // Ticket 2 has no CitationNumber, and Min and Max pass over it, giving A1 and A3.
            var row = LocalDataAccess.Select(new[] { new Ticket() }, Aggregate.Min("CitationNumber"), Aggregate.Max("CitationNumber")).Single();

            Assert.Equal(new object[] { "A1", "A3" }, row);
        }
    }
}
