/*
 * Turns condition trees into predicates over tickets with ConditionParser and checks which of
 * three sample tickets each selects, covering And, Or, a reversed comparison and null tests on an
 * empty field.
 */
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Data.Utils;
using Xunit;

namespace Data.Tests
{
    public class ConditionParserTests
    {
        /// <summary>
        /// Fines of 50, 150 and 250, with only the last a warning, so each condition below picks a
        /// different subset.
        /// </summary>
        private static readonly Ticket[] Tickets =
        {
            new Ticket { CitationNumber = "1", Fine = 50m, IsWarning = false },
            new Ticket { CitationNumber = "2", Fine = 150m, IsWarning = false },
            new Ticket { CitationNumber = "3", Fine = 250m, IsWarning = true },
        };

        [Fact]
        public void ConditionBecomesAPredicateThatPicksTheMatchingTickets()
        {
            var isCostlyCitation = new ConditionCollection(LogicalOperator.And,
                Ticket.Where.Fine.ComparedTo(100m, BinaryConditionType.GreaterThan),
                Ticket.Where.IsWarning.ComparedTo(false, BinaryConditionType.Equal));

            // Fine above 100 keeps tickets 2 and 3, and not being a warning drops 3, leaving only
            // 2.
            var predicate = ConditionParser.Parse<Ticket>(isCostlyCitation);

            Assert.Equal(new[] { "2" }, Tickets.Where(predicate).Select(x => x.CitationNumber).ToArray());
        }

        [Fact]
        public void OrAndReversedConditionsKeepTheirMeaning()
        {
            var cheapOrWarning = new ConditionCollection(LogicalOperator.Or,
                Ticket.Where.Fine.ComparedTo(100m, BinaryConditionType.LessThan),
                Ticket.Where.IsWarning.ComparedTo(true, BinaryConditionType.Equal));

            Assert.Equal(new[] { "1", "3" }, Tickets.Where(ConditionParser.Parse<Ticket>(cheapOrWarning)).Select(x => x.CitationNumber).ToArray());
            // Reverse negates Fine < 100, so the 50 fine drops out and the 150 and 250 fines
            // remain.
            Assert.Equal(new[] { "2", "3" }, Tickets.Where(ConditionParser.Parse<Ticket>(Ticket.Where.Fine.ComparedTo(100m, BinaryConditionType.LessThan).Reverse)).Select(x => x.CitationNumber).ToArray());
        }

        [Fact]
        public void NullTestOnAnEmptyFieldIsEvaluatedDirectly()
        {
            // Evaluate tests the condition against one ticket directly, without building a
            // predicate first.
            var ticket = new Ticket { CitationNumber = null };

            Assert.True(ConditionParser.Evaluate(Ticket.Where.CitationNumber.ComparedTo(UnaryConditionType.IsNull), ticket));
            Assert.False(ConditionParser.Evaluate(Ticket.Where.CitationNumber.ComparedTo(UnaryConditionType.IsNotNull), ticket));
        }
    }
}
