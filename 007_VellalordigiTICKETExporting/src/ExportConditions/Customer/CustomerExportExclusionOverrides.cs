/*
 * Builds named sets of ticket export exclusions for several customers. Each set is a dictionary
 * from an exporter, looked up by name in ExporterCache, to the condition under which that exporter
 * blocks a ticket. Each public member builds its set afresh on every read, so cache lookups and
 * date cutoffs reflect the moment of the call. Conditions combine ExporterExclusionsBuilder pieces
 * with Or or ConditionCollection, plus local subqueries over incidents, defendants, courts and
 * ordinances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Exporting.ExportConditions.Customer;
using CustomerExporterOverrides = Vellalor.digiTICKET.Exporting.ExportConditions.CustomerExportExclusionOverrides.CustomerExporterOverrides;

namespace Vellalor.digiTICKET.Exporting.ExportConditions.Customer
{
    internal class CustomerExportExclusionOverrides
    {
        /// <summary>
        /// No caching here: every read runs the builder again and returns a new
        /// CustomerExporterOverrides with a new dictionary.
        /// </summary>
        public static CustomerExporterOverrides SyroRo
        {
            get { return GetSyroRoOverrides(); }

        }

        private static CustomerExporterOverrides GetSyroRoOverrides()
        {
            Dictionary<IExporter, ICondition> TicketExclusions = new Dictionary<IExporter, ICondition>();

            var fullcourt = ExporterCache.Default.Lookup("Full Court");
            var syroRoWarningsExclusion = ExporterExclusionsBuilder.Tickets.Warnings;
            // Dictionary.Add throws ArgumentException if the same exporter is added twice, so each
            // exporter may appear only once per customer.
            TicketExclusions.Add(fullcourt, syroRoWarningsExclusion);
            return new CustomerExporterOverrides("SyroRo", TicketExclusions);
        }

        public static CustomerExporterOverrides BelraVio
        {
            get { return GetBelraVioOverrides(); }
        }

        private static CustomerExporterOverrides GetBelraVioOverrides()
        {
            var TicketExclusions = new Dictionary<IExporter, ICondition>();

            var NewDawn = ExporterCache.Default.Lookup("NewDawn");
            // A ticket is excluded from NewDawn if either side holds: its incident has no
            // qualifying defendant, or it matches the parking exclusion.
            var BelraVioExclusion = IncidentsWithNoDefendant().Or(ExporterExclusionsBuilder.Tickets.Parking);

            TicketExclusions.Add(NewDawn, BelraVioExclusion);

            return new CustomerExporterOverrides("BelraVio", TicketExclusions);
        }

        private static ICondition IncidentsWithNoDefendant()
        {
            // The condition is true for incidents whose id does not appear in the defendant subquery.
            return Incident.Where.IncidentId.IsNotIn(DefendantSubQuery);
        }
       

        /// <summary>
        /// Yields the ids of incidents that have at least one defendant whose joined Person row has
        /// a non-null LastName. Paired with IsNotIn, an incident counts as having no defendant when
        /// it has no Defendant rows at all, or when every defendant's person lacks a last name.
        /// </summary>
        private static Select DefendantSubQuery
        {
            get
            {
                // Defendant is joined to Person on PersonId, so only defendants with a matching
                // Person row can contribute an incident id.
                var defendant = Table.Select<Defendant>("IncidentId")
               .Join<Person>("PersonId", "PersonId");

                return defendant.Where<Person>("LastName", UnaryConditionType.IsNotNull);
            }

        }

        public static CustomerExporterOverrides ZenvaDex
        {
            get { return GetZenvaDexOverrides(); }
        }

        private static CustomerExporterOverrides GetZenvaDexOverrides()
        {
            var TicketExclusions = new Dictionary<IExporter, ICondition>();
            var wornings = ExporterExclusionsBuilder.Tickets.Warnings;

            var dtiSummit = ExporterCache.Default.Lookup("DTI Summit");
            // DTI Summit blocks warnings as well as tickets whose process status is void or
            // declined.
            var zenvaDexExclusion = wornings.Or(ExporterExclusionsBuilder.Tickets.ProcessStatuses.VoidOrDeclined);
            TicketExclusions.Add(dtiSummit, zenvaDexExclusion);


            //if there is no ordinance external id the DPS will probably not accept the ticket.
            var Global = ExporterCache.Default.Lookup("Global");
            var zenvaDexExclusion2 = ExporterExclusionsBuilder.Ordinances.EmptyOrdinanceExternalId(0).Or(ExporterExclusionsBuilder.Tickets.ProcessStatuses.VoidOrDeclined);
            // Global and DTI Summit both go in the same dictionary, so the two lookups must return
            // different exporter keys or Add throws.
            TicketExclusions.Add(Global, zenvaDexExclusion2);

            return new CustomerExporterOverrides("ZenvaDex", TicketExclusions);
        }

        public static CustomerExporterOverrides JaldeTro
        {
            get { return GetJaldeTroOverrides(); }
        }

        private static CustomerExporterOverrides GetJaldeTroOverrides()
        {
            // JaldeTro has one rule: digiCOMM blocks void or declined tickets.
            var TicketExclusions = new Dictionary<IExporter, ICondition>
            {
                {
                    ExporterCache.Default.Lookup("digiCOMM"),
                    ExporterExclusionsBuilder.Tickets.ProcessStatuses.VoidOrDeclined
                }
            };
            return new CustomerExporterOverrides("JaldeTro", TicketExclusions);
        }

        public static CustomerExporterOverrides IxlaLor
        {
            get { return GetIxlaLorOverrides(); }
        }

        /// <summary>
        /// The parameter id is looked up each time it is read, so the parameter has to exist in the
        /// cache when the IxlaLor overrides are built.
        /// </summary>
        private static int _IsNot7DayRepairParamterId { get { return ParameterCache.Default.Lookup("IncidentCategories1", "IsNot7DayRepair").ParameterId; } }

        private static CustomerExporterOverrides GetIxlaLorOverrides()
        {
            var TicketExclusions = new Dictionary<IExporter, ICondition>();


            //	tickets will be blocked if the ticket is a warning, or if the ticket is an incident that falls into a 7day repair category and is less then 7 days old.
            var cannotExcludeRepair = GetCannotExportRepairKludge();


            // Full Court blocks a ticket that is a warning or whose incident id is in the
            // recent-category subquery built below.
            var FullCourtExclusion = ExporterExclusionsBuilder.Tickets.Warnings.Or(cannotExcludeRepair);
            var fullCourt = ExporterCache.Default.Lookup("Full Court");
            TicketExclusions.Add(fullCourt, FullCourtExclusion);
            return new CustomerExporterOverrides("IxlaLor", TicketExclusions);
        }

        /// <summary>
        /// The incident's id must be in a subquery of incidents whose Category1ParameterId equals
        /// the looked-up parameter id and whose IncidentDate is on or after the cutoff from
        /// GetXDaysAgo(7). Both the parameter lookup and the cutoff are taken when the overrides
        /// are built.
        /// </summary>
        private static ICondition GetCannotExportRepairKludge()
        {
            var lessThan7DaysAgo = GetXDaysAgo(7);

            var select = Table.Select<Incident>("IncidentId")
                           .Where("Category1ParameterId", BinaryConditionType.Equal,
                                       _IsNot7DayRepairParamterId)
                           .And("IncidentDate", BinaryConditionType.GreaterThanEqual,
                                       lessThan7DaysAgo);

            return new Field(typeof(Incident), "IncidentId").IsIn(select);
        }

        /// <summary>
        /// Starts from local midnight today, steps back the given number of days, and then back one
        /// more tick. With days = 7, the cutoff is the last tick of the eighth day before today. A
        /// GreaterThanEqual comparison against it therefore matches everything from the start of
        /// the seventh day back onward.
        /// </summary>
        private static DateTime GetXDaysAgo(int days)
        {
            var daysAgoFrom = DateTime.Today;
            daysAgoFrom = daysAgoFrom.AddDays(-days);
            daysAgoFrom = daysAgoFrom.AddTicks(-1);
            return daysAgoFrom;
        }

        public static CustomerExporterOverrides DorveTra
        {
            get { return DorveTraOverrides(); }
        }

        private static ICondition CannotExportJuvenile
        {
            get
            {
                // Single throws InvalidOperationException unless exactly one cached court has Area
                // equal to "JUVENILE". The match is case-sensitive, and courts with a null Area
                // are skipped.
                var juvCourt = CourtCache.Default.Single(x => x.Area != null && x.Area.Equals("JUVENILE"));
                return Ticket.Where.CourtId.IsEqual(juvCourt.CourtId);
            }
        }

        private static ICondition CannotExportNonJuvenile
        {
            get
            {
                // This looks up the same single court as CannotExportJuvenile and negates the
                // test, so the two conditions split tickets by court.
                var juvCourt = CourtCache.Default.Single(x => x.Area != null && x.Area.Equals("JUVENILE"));

                return Ticket.Where.CourtId.IsNotEqual(juvCourt.CourtId);
            }
        }

        /// <summary>
        /// Unlike the other builders, this one is public. Each of its three exporters blocks void
        /// tickets, plus a routing rule. DigiCourt Traffic also blocks juvenile-court tickets and
        /// SUMMONS ordinances. Municipal PDF also blocks warnings and TRAFFIC ordinances. Juvenile
        /// PDF also blocks any ticket not in the juvenile court.
        /// </summary>
        public static CustomerExporterOverrides DorveTraOverrides()
        {
            var TicketExclusions = new Dictionary<IExporter, ICondition>();
            TicketExclusions.Add(
            ExporterCache.Default.Lookup("DigiCourt Traffic"),
            new ConditionCollection(LogicalOperator.Or,
                ExporterExclusionsBuilder.Tickets.ProcessStatuses.Void,
                CannotExportJuvenile,
                GetCannotExportCourtType(new List<string> { "SUMMONS" })));

            TicketExclusions.Add(
            ExporterCache.Default.Lookup("Municipal PDF"),
            new ConditionCollection(LogicalOperator.Or,
                ExporterExclusionsBuilder.Tickets.ProcessStatuses.Void,
                ExporterExclusionsBuilder.Tickets.Warnings,
                GetCannotExportCourtType(new List<string> { "TRAFFIC" })));

            TicketExclusions.Add(
            ExporterCache.Default.Lookup("Juvenile PDF"),
            new ConditionCollection(LogicalOperator.Or,
                ExporterExclusionsBuilder.Tickets.ProcessStatuses.Void,
                CannotExportNonJuvenile));

            return new CustomerExporterOverrides("DorveTra", TicketExclusions);
        }

        /// <summary>
        /// exclude court types
        /// if the court types that we want to not send are less then half of all count then send !=
        /// else if the court types we send are less then half count send  ==
        /// the reason is because supplying a lengthy !=,!=,!=,!=,!=,!=,!=,!=,!=,!=,!= in sql is very inefficient.
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static ICondition GetCannotExportCourtType(IEnumerable<string> values)
        {
            var field = Ticket.Where.OrdinanceId;

            // Ordinance ids whose CourtType.Key matches any requested value, compared
            // case-insensitively under the current culture.
            var court = OrdinanceCache.Default.Where(x => values.Contains(x.CourtType.Key, StringComparer.CurrentCultureIgnoreCase)).Select(x => x.OrdinanceId).ToArray();

            BinaryConditionType oper;

            // The threshold uses integer division. Example: with 11 cached ordinances, 5 matches
            // give In over those 5 ids. With 8 matches, the builder switches to NotIn over the 3
            // non-matching ids, which keeps the id list as short as possible.
            if (court.Count() <= (OrdinanceCache.Default.Count() / 2))
                oper = BinaryConditionType.In;
            else
            {
                oper = BinaryConditionType.NotIn;
                // The filter is inverted here, so the array now holds the ordinances of every
                // other court type, ready for NotIn.
                court = OrdinanceCache.Default.Where(x => !values.Contains(x.CourtType.Key, StringComparer.CurrentCultureIgnoreCase)).Select(x => x.OrdinanceId).ToArray();
            }

            return field.ComparedTo(court, oper);
        }

        public static CustomerExporterOverrides Partners
        {
            get { return GetPartnersOverrides(); }
        }

        private static CustomerExporterOverrides GetPartnersOverrides()
        {
            // Partners uses the same rule for all four exporters: each one blocks warnings only.
            var TicketExclusions = new Dictionary<IExporter, ICondition>()
            {
                { ExporterCache.Default.Lookup("Full Court"), ExporterExclusionsBuilder.Tickets.Warnings},
                { ExporterCache.Default.Lookup("PDF"), ExporterExclusionsBuilder.Tickets.Warnings},
                { ExporterCache.Default.Lookup("Data Entry"), ExporterExclusionsBuilder.Tickets.Warnings},
                { ExporterCache.Default.Lookup("Export Date"), ExporterExclusionsBuilder.Tickets.Warnings},
            };
            return new CustomerExporterOverrides("Partners", TicketExclusions);
        }
    }
}
