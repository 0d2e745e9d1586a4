/*
 * Decides, per exporter, whether a ticket may still be exported and whether it counts as fully
 * exported, and builds the incident select templates used to load tickets for export. Exporters
 * are split by type into automatic and proxy lists, the children named by each proxy form the
 * dependent list, and the rest form the visible list. These lists, the two configuration switches
 * and the per-exporter predicates are built lazily on first use and then kept in static fields. A
 * ticket's cannot-export test joins the duplicate and re-export switches with the exporter's
 * parsed exclusion conditions. The fully exported test needs an export item from each plain
 * exporter that can take the ticket, and from at least one member of each proxy's descendant
 * group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Configuration;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Data.Utils;
using Vellalor.digiTICKET.Exporting.ExportConditions;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Exporting
{
	public static partial class ExportManager
	{
		#region Cached Collections

		private static bool? _CannotExportDupes;
		public static bool CannotExportDupes
		{
			// Reads the duplicate-handling setting on first use and negates it; later calls return
			// the stored value.
			get { return _CannotExportDupes ?? (_CannotExportDupes = !Current.Server.Ticket.Syncing.Incident.DuplicateHandling.DuplicateCitationsExportable).GetValueOrDefault(); }
		}

		private static bool? _CannotReExport;
		public static bool CannotReExport
		{
			// Same lazy pattern as CannotExportDupes, applied to the re-export setting.
			get { return _CannotReExport ?? (_CannotReExport = !Current.Silver.Ticket.Exporting.CanReExportTickets).GetValueOrDefault(); }
		}

		private static Dictionary<IExporter, Func<Ticket, bool>> _ExporterCanExportDictionary;
		private static Dictionary<IExporter, Func<Ticket, bool>> ExporterCannotExportDictionary
		{
			get
			{
				if (_ExporterCanExportDictionary == null)
				{
					// Keyed only by visible exporters, so the indexer in GetCannotExportPredicate
					// throws KeyNotFoundException for automatic or dependent exporters;
					// GetCanExportItem handles those itself. Building each entry also fills
					// ExporterIsExcludedPredicateDictionary.
					_ExporterCanExportDictionary = VisibleExporters.ToDictionary(x => x, y => GetCannotExportPredicateInternal(y));
				}
				return _ExporterCanExportDictionary;
			}
		}

		private static Dictionary<IExporter, Func<Ticket, bool>> _ExporterIsExcludedPredicateDictionary;
		private static Dictionary<IExporter, Func<Ticket, bool>> ExporterIsExcludedPredicateDictionary
		{
			get
			{
				if (_ExporterIsExcludedPredicateDictionary == null)
				{
					// A null value means the exporter has no exclusion conditions, and callers
					// treat it as excluding nothing.
					_ExporterIsExcludedPredicateDictionary = VisibleExporters.ToDictionary(x => x, y => GetIsExcludedPredicateInternal(y));
				}
				return _ExporterIsExcludedPredicateDictionary;
			}
		}

		#endregion Cached Collections
		#region CannotExport
		/// <summary>
		/// Blocks a ticket when duplicates are not exportable and the ticket is a duplicate, or
		/// when re-export is off and the ticket already has an export item for this exporter. Items
		/// are matched by ExporterId, not by instance. With both switches allowing export, the
		/// result is false for every ticket.
		/// </summary>
		private static bool CannotExportBase(IExporter exporter, Ticket ticket)
		{
			bool result;
			int exporterId = exporter.ExporterId;
			if (CannotExportDupes)
			{
				if (CannotReExport)
				{
					result = ticket.IsDuplicate || ticket.ExportItems.Any(y => y.Exporter.ExporterId == exporterId);
				}
				else
				{
					result = ticket.IsDuplicate;
				}
			}
			else
			{
				if (CannotReExport)
				{
					result = ticket.ExportItems.Any(y => y.Exporter.ExporterId == exporterId);
				}
				else
				{
					result = false;
				}
			}
			return result;
		}

		public static Func<Ticket, bool> GetCannotExportPredicate(IExporter exporter)
		{
			return ExporterCannotExportDictionary[exporter];
		}

		private static Func<Ticket, bool> GetCannotExportPredicateInternal(IExporter exporter)
		{
			// Starts from false, so each Or below adds one more way for the ticket to be blocked.
			var predicate = new PredicateBuilder2<Ticket>(false);

			predicate.Or(x => CannotExportBase(exporter, x));

			// The exclusion predicate is looked up once here and captured; when it is null, only
			// the base rules apply.
			Func<Ticket, bool> excluded = ExporterIsExcludedPredicateDictionary[exporter];
			if (excluded != null)
			{
				predicate.Or(x => excluded(x));
			}

			return predicate.Value;
		}

		private static Func<Ticket, bool> GetIsExcludedPredicateInternal(IExporter exporter)
		{
			Func<Ticket, bool> result = null;
			ICondition exclusionConditions;

			exclusionConditions = ExporterExclusionsBuilder.GetExporterExclusionConditions(exporter);
			if (exclusionConditions != null)
			{
				result = ConditionParser.Parse<Ticket>(exclusionConditions);
			}

			return result;
		}

		private static KeyValuePair<IExporter, Func<Ticket, bool>> GetCanExportItem(IExporter exporter)
		{
			Func<Ticket, bool> cannotExport;
			// Exporters outside the visible list have no cached entry, so the same
			// base-or-excluded test is built here without caching. The pair carries the negated
			// predicate, meaning the exporter can take the ticket.
			if (!ExporterCannotExportDictionary.TryGetValue(exporter, out cannotExport))
			{
				Func<Ticket, bool> excluded = GetIsExcludedPredicateInternal(exporter);
				cannotExport = x => CannotExportBase(exporter, x) || (excluded != null && excluded(x));
			}
			return new KeyValuePair<IExporter, Func<Ticket, bool>>(exporter, cannotExport.Not());
		}

		#endregion CannotExport
		public static bool GetIsIncluded(IExporter exporter, Ticket ticket)
		{
			bool result = true;
			// Throws KeyNotFoundException for exporters that are not visible, and returns true
			// when the exporter has no exclusion conditions.
			Func<Ticket, bool> exclusionPredicate = ExporterIsExcludedPredicateDictionary[exporter];
			if (exclusionPredicate != null)
			{
				result = !exclusionPredicate(ticket);
			}
			return result;
		}

		#region Exporter Collections

		private static IExporter[] _Exporters;

		private static IExporter[] _AutomaticExporters;
		public static IExporter[] AutomaticExporters
		{
			get
			{
				if (_AutomaticExporters == null)
				{
					// Sorted by SortOrder with the default comparer, so exporters whose SortOrder
					// is null come ahead of all others.
					_AutomaticExporters = (Exporters
						.Where(x => IsAutomaticExporter(x))
						.OrderBy(x => x.SortOrder)
						.ToArray());
				}
				return _AutomaticExporters;
			}
		}


		private static IExporter[] _VisibleExporters;
		public static IExporter[] VisibleExporters
		{
			get
			{
				if (_VisibleExporters == null)
				{
					// Depends on AutomaticExporters and on DependentExporters, which in turn
					// builds ProxyExporters, so the first access here builds all of these lists.
					_VisibleExporters = (Exporters
						.Except(AutomaticExporters)
						.Except(DependentExporters)
						.OrderBy(x => x.SortOrder)
						.ToArray());
				}
				return _VisibleExporters;
			}
		}

		private static IExporter[] _ProxyExporters;
		public static IExporter[] ProxyExporters
		{
			get
			{
				if (_ProxyExporters == null)
				{
					_ProxyExporters = (Exporters
						.Where(x => IsProxyExporter(x))
						.OrderBy(x => x.SortOrder)
						.ToArray());
				}
				return _ProxyExporters;
			}
		}

		private static IExporter[] _DependentExporters;
		public static IExporter[] DependentExporters
		{
			get
			{
				if (_DependentExporters == null)
				{
					// Takes only the direct children of each proxy, not deeper descendants.
					_DependentExporters = (ProxyExporters
						.SelectMany(x => GetChildExporters(x))
						.OrderBy(x => x.SortOrder)
						.ToArray());
				}
				return _DependentExporters;
			}
		}

		#endregion Exporter Collections
		#region Relationship Queries

		public static bool IsAutomaticExporter(IExporter exporter)
		{
			ExporterType? type;
			// The type is read once into a local, and a null type never counts as automatic.
			return ((type = exporter.Type) == ExporterType.Automatic && type != null);
		}

		public static bool IsVisibleExporter(IExporter exporter)
		{
			return VisibleExporters.Contains(exporter);
		}

		public static bool IsProxyExporter(IExporter exporter)
		{
			ExporterType? type;
			return ((type = exporter.Type) == ExporterType.Proxy && type != null);
		}

		public static bool IsUnderlingExporter(IExporter exporter)
		{
			return DependentExporters.Contains(exporter);
		}

		public static IEnumerable<IExporter> GetChildExporters(IExporter parentExporter)
		{
			List<IExporter> result = new List<IExporter>();

			try
			{
				string childIds = parentExporter.Dependents;
				// Dependents holds comma-separated ExporterIds; for example "4,7" yields the
				// cached exporters 4 and 7. A value that is empty or does not start with a digit
				// gives no children.
				if (!string.IsNullOrEmpty(childIds) && char.IsDigit(childIds[0]))
				{
					result.AddRange(childIds.Split(',').Select(x => ExporterCache.Default.Lookup(int.Parse(x))));
				}
			}
			catch (Exception ex)
			{
				// A bad id or a failed lookup is passed to ExceptionHandler rather than thrown,
				// and the list is still returned.
				ExceptionHandler.Handle(ex);
			}

			return result;
		}

		public static IEnumerable<IExporter> GetDescendantExporters(IExporter parentExporter)
		{
			List<IExporter> result = new List<IExporter>();

			try
			{
				// Depth first: each child is followed by its own descendants before the next
				// child. Distinct then drops exporters reached by more than one path and keeps the
				// order in which each was first seen.
				foreach (IExporter childExporter in GetChildExporters(parentExporter))
				{
					result.Add(childExporter);
					result.AddRange(GetDescendantExporters(childExporter));
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}

			return result.Distinct().ToArray();
		}

		public static IEnumerable<IExporter> GetAutomaticExporters(IExporter exporter)
		{
			List<IExporter> result = new List<IExporter>();

			try
			{
				AddAutomaticExporters(exporter, result);
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}

			// A null SortOrder counts as 0 here, unlike in the cached lists, where nulls sort
			// first.
			return result.OrderBy(x => x.SortOrder ?? 0);
		}

		private static void AddAutomaticExporters(IExporter exporter, List<IExporter> addedExporters)
		{
			try
			{
				// Walks upward: it finds the automatic exporters that list this exporter as a
				// child, then the automatic exporters that list those, and so on. The Contains
				// check keeps each exporter once and ends the walk if the links loop back.
				foreach (IExporter e in AutomaticExporters.Where(x => GetChildExporters(x).Contains(exporter)))
				{
					if (!addedExporters.Contains(e))
					{
						addedExporters.Add(e);
						AddAutomaticExporters(e, addedExporters);
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
		}

		#endregion Relationship Queries
		#region Filtering

		private static readonly TemplateParts _IncidentBaseTemplateParts = (DataFrameworkObject.AllAvailableTemplateParts
		);

		/// <summary>
		/// Plain selects omit ExportItems, while export selects keep them so that the exclusions can
		/// inspect them.
		/// </summary>
		private static readonly TemplateParts _IncidentSelectTemplateParts = (_IncidentBaseTemplateParts
			& ~TemplateParts.TicketExportItems
		);

		private static readonly TemplateParts _IncidentExportSelectTemplateParts = (_IncidentBaseTemplateParts);

		public static Incident CreateSelectTemplate()
		{
			return ExportManager.CreateSelectTemplate(_IncidentSelectTemplateParts);
		}

		public static Incident CreateSelectTemplate(TemplateParts templateParts)
		{
			return ExportManager.CreateSelectTemplate(templateParts, null);
		}

		public static Incident CreateSelectTemplate(IEnumerable<IExporter> exporters)
		{
			return CreateSelectTemplate(_IncidentExportSelectTemplateParts, exporters);
		}

		public static Incident CreateSelectTemplate(TemplateParts templateParts, IEnumerable<IExporter> exporters)
		{
			Incident incident = Incident.GetTemplate(templateParts);

			if (incident.Tickets[0].ApprovedBy != null)
			{
				incident.Tickets[0].ApprovedBy.SelectFilter.IsRequired = (bool?)false;
			}

			// Results come back in ascending TicketId order; the template must hold a ticket at
			// index 0.
			incident.Tickets[0].SelectFilter.OrderBy.Add(System.ComponentModel.ListSortDirection.Ascending, typeof(Ticket), "TicketId");

			// A null exporter list skips exclusions; the no-argument and TemplateParts overloads
			// pass null.
			if (exporters != null)
			{
				ExporterExclusionsBuilder.ApplyExclusions(incident, exporters);
			}

			return incident;
		}

		#endregion Filtering
		#region Export Completion Queries

		private static Func<Ticket, bool> _TicketFullyExportedPredicate;
		private static Func<Ticket, bool> TicketFullyExportedPredicate
		{
			get
			{
				if (_TicketFullyExportedPredicate == null)
				{
					_TicketFullyExportedPredicate = GetTicketFullyExportedPredicate();
				}
				return _TicketFullyExportedPredicate;
			}
		}

		private static bool AllAnyMustBeExported(Ticket ticket, IEnumerable<IEnumerable<KeyValuePair<IExporter, Func<Ticket, bool>>>> allMustExportToAny)
		{
			return allMustExportToAny.All(mustExportToAny => AnyMustBeExported(ticket, mustExportToAny));
		}

		private static bool AllMustBeExported(Ticket ticket, IEnumerable<KeyValuePair<IExporter, Func<Ticket, bool>>> mustExportToAll)
		{
			IEnumerable<IExporter> exporters = ticket.ExportItems.Select(x => x.Exporter);
			// An exporter is applicable when its can-export predicate is null or true for this
			// ticket. The ticket passes when every applicable exporter appears among its export
			// items, compared by IExporter equality rather than ExporterId, so an empty applicable
			// set passes.
			IEnumerable<IExporter> applicableExporters = mustExportToAll.Where(pair => pair.Value == null || pair.Value(ticket)).Select(pair => pair.Key);
			return !applicableExporters.Except(exporters).Any();
		}

		private static bool AnyMustBeExported(Ticket ticket, IEnumerable<KeyValuePair<IExporter, Func<Ticket, bool>>> mustExportToAny)
		{
			IEnumerable<IExporter> exporters = ticket.ExportItems.Select(x => x.Exporter);
			// Applicability only decides whether the group counts at all; the item check then
			// accepts an export from any member, even one that can no longer take the ticket.
			IEnumerable<IExporter> applicableExporters = mustExportToAny.Where(pair => pair.Value == null || pair.Value(ticket)).Select(pair => pair.Key);
			// Returns true when no exporter in the group can take the ticket, or when at least one
			// member of the group holds an export item for it.
			return !applicableExporters.Any() || mustExportToAny.Select(pair => pair.Key).Intersect(exporters).Any();
		}

		public static Func<Ticket, bool> GetIsExportedPredicate(IExporter exporter)
		{
			int exporterId = exporter.ExporterId;
			// Captures the id rather than the exporter, and matches export items by ExporterId.
			Func<Ticket, bool> result = x => x.ExportItems.Any(y => y.Exporter.ExporterId == exporterId);
			return result;
		}

		private static Func<Ticket, bool> GetTicketFullyExportedPredicate()
		{
			List<IExporter> applicableExporters = new List<IExporter>();
			IEnumerable<IExporter> dependentExporters;
			var allMustBeExported = new List<KeyValuePair<IExporter, Func<Ticket, bool>>>();
			var anyMustBeExported = new List<IEnumerable<KeyValuePair<IExporter, Func<Ticket, bool>>>>();
			// Each proxy and all its descendants are set aside, and the descendants become one
			// either-or group, so an export by any one of them satisfies that proxy. The proxy
			// itself is not placed in any group.
			foreach (var exporter in ExportManager.ProxyExporters.Except(applicableExporters))
			{
				applicableExporters.Add(exporter);
				if (ExportManager.GetDescendantExporters(exporter).TryGetAny(out dependentExporters))
				{
					IExporter[] dexs = dependentExporters.ToArray();
					anyMustBeExported.Add(dexs.Select(GetCanExportItem).ToArray());
					applicableExporters.AddRange(dexs);
				}
			}
			// Each remaining non-automatic exporter must export the ticket if it can. For example,
			// proxy P with children A and B, plain exporter C and automatic D give all = [C] and
			// groups = [[A, B]]. A ticket with items for C and B passes; one with only C fails
			// unless neither A nor B can take it. When duplicates are not exportable, a duplicate
			// ticket is blocked for every exporter and so counts as fully exported.
			allMustBeExported.AddRange(ExportManager.Exporters.Except(applicableExporters).Except(ExportManager.AutomaticExporters).Select(GetCanExportItem).ToArray());

			Func<Ticket, bool> result;
			// The group check is left out when no proxy has descendants.
			if (anyMustBeExported.Count > 0)
			{
				result = (ticket => AllMustBeExported(ticket, allMustBeExported) && AllAnyMustBeExported(ticket, anyMustBeExported));
			}
			else
			{
				result = (ticket => AllMustBeExported(ticket, allMustBeExported));
			}
			return result;
		}

		public static bool IsFullyExported(Ticket ticket)
		{
			// The predicate, with the exporter lists and settings it captured, is built on the
			// first call and then reused.
			return ExportManager.TicketFullyExportedPredicate(ticket);
		}

		#endregion Export Completion Queries
	}
}
