/*
 * Adds a settable external identifier string to a data framework object.
 */
using Vellalor.digiTICKET.Data.DataFramework;

namespace Vellalor.digiTICKET.Data.DataFramework {
    public interface IDataFrameworkExternalId : IDataFramework {
        string ExternalId { get; set; }
    }
}
