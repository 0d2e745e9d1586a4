/*
 * Counts, per ticket type, the citation numbers still on the officer's ticket books against those
 * already taken by saved summary items. It then reports the difference for display. Create is the
 * only way to build instances.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers {
    using Data.DataFramework;
    using SummaryItems;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Citation numbers of one ticket type: those left in the officer's ticket books, less those
    /// the module's saved items already hold.
    /// </summary>
    public sealed class CitationNumberUsage {
        private CitationNumberUsage(int ticketTypeParameterId, int available, int used) {
            this.TicketTypeParameterId = ticketTypeParameterId;
            this.Available = available;
            this.Used = used;
        }

        public int Available { get; private set; }

        public int Remaining {
            // Clamped at zero: 10 available and 12 used gives 0, not -2.
            get { return Math.Max(0, this.Available - this.Used); }
        }

        public int TicketTypeParameterId { get; private set; }

        public int Used { get; private set; }

        public override string ToString() {
            var ticketType = ParameterCache.Default.Lookup(this.TicketTypeParameterId);
            // Falls back to the raw id when the parameter cache has no entry for it.
            return string.Format("{0}: {1}", ticketType != null ? ticketType.Text : this.TicketTypeParameterId.ToString(), this.Remaining);
        }

        public static CitationNumberUsage[] Create(IEnumerable<TicketBook> ticketBooks, IEnumerable<ISummaryItem> summaries) {
            if (ticketBooks == null) throw new ArgumentNullException(nameof(ticketBooks));
            // A null summary list counts as empty, and only items holding a citation number count
            // as used.
            var items = (summaries ?? Enumerable.Empty<ISummaryItem>()).Where(x => x.RawCitationNumber.HasValue).ToArray();
            // Only ticket types that appear in the books get an entry; summaries of other types
            // are not counted anywhere. For example, type-4 books with 20 and 5 numbers remaining
            // and three type-4 summaries give Available 25 and Used 3.
            return ticketBooks
                .GroupBy(x => x.TicketTypeParameterId)
                .Select(x => new CitationNumberUsage(x.Key, x.Sum(y => y.TicketNumbersRemaining), items.Count(y => y.TicketTypeParameterId == x.Key)))
                .ToArray();
        }
    }
}
