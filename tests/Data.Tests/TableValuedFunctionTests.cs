/*
 * Checks that a cloned TableValuedFunction keeps "Smith, John" as one parameter, and renders each
 * parameter quoted, with the apostrophe in O'Neil doubled.
 */
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities.Xml;
using Xunit;

namespace Data.Tests
{
    public class TableValuedFunctionTests
    {
        [Fact]
        public void ParameterWithACommaReadsBackAsOneParameter()
        {
            var function = new TableValuedFunction("GetCourtDates", "d", new[] { "Smith, John", "O'Neil" });

            var copy = function.Clone();

            Assert.Equal(new[] { "Smith, John", "O'Neil" }, copy.Parameters);
            Assert.Equal("dbo.GetCourtDates('Smith, John','O''Neil') [d]", copy.Value);
        }
    }
}
