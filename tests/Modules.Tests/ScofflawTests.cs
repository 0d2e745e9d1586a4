/*
 * Checks the local offender lookup. Records are built from small XML fragments, saved to local
 * storage, and matched against an incident's defendant by name and date of birth. The store is
 * cleared before saving and again at the end, so the second lookup runs against an empty table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Scofflaw;
using Vellalor.digiTICKET.Utilities.Xml;
using Xunit;

namespace Modules.Tests
{
    public class ScofflawTests
    {
        /// <summary>
        /// Builds a record by reading an XML element whose Id, c0, c1 and c2 children carry the id,
        /// first name, last name and birth date, in the order this helper writes them.
        /// </summary>
        private static ScofflawDefendant Record(string id, string first, string last, string dob)
        {
            var result = new ScofflawDefendant();
            using (var reader = XmlReader.Create(new StringReader(
                "<r><Id>" + id + "</Id><c0>" + first + "</c0><c1>" + last + "</c1><c2>" + dob + "</c2></r>")))
            {
                // ReadXml is handed the reader already on the root element.
                reader.MoveToContent();
                ((IXmlConvertible)result).ReadXml(reader);
            }
            return result;
        }

        [Fact]
        public void LookupFindsTheStoredOffenderByNameAndBirthDate()
        {
            LocalDataAccess.Delete<ScofflawDefendant>();
            LocalDataAccess.Save(new[] { Record("1", "JOHN", "DOE", "1980-01-02"), Record("2", "JANE", "ROE", "1975-05-06") });

            // The names differ in case from the stored JOHN DOE, so a match here means case
            // differences do not prevent it.
            var incident = new Incident { Defendant = new Defendant { FirstName = "john", LastName = "Doe", DateOfBirth = new DateTime(1980, 1, 2) } };
            IEnumerable<IScofflawResult<ScofflawDefendant>> found;

            Assert.True(new ScofflawDefendantController().TryGetMatches(incident, null, out found));
            var match = found.Single();
            Assert.Equal(MatchType.Probable, match.Type);
            Assert.Equal("DOE", match.Value.LastName);

            // no offender stored (before the first sync): nothing found
            LocalDataAccess.Delete<ScofflawDefendant>();
            Assert.False(new ScofflawDefendantController().TryGetMatches(incident, null, out found));
        }
    }
}
