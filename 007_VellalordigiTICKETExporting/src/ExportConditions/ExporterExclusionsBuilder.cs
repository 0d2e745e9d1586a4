/*
 * Narrows an Incident template's database selects so that exported records leave out excluded
 * rows. Each condition is sent to the selectable object that owns its table: the Incident itself,
 * its first Ticket, its Defendant or its Officer. The table comes from the first Field found in
 * the condition, and the condition is ANDed into that object's SelectFilter. For exporters, each
 * exporter's exclusions come from its customer override and are split into every nested condition.
 * Only the exclusions shared by all exporters are applied, and they are applied in their Reverse
 * form. The nested Tickets and Ordinances classes build conditions against Ticket columns from
 * cached parameters and ordinances.
 */
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;
using System;
using System.Collections.Generic;
using System.Linq;
using XsqlValueExtends = Vellalor.digiTICKET.Data.DataFramework.XsqlValueExtends;

namespace Vellalor.digiTICKET.Exporting.ExportConditions
{
	public static class ExporterExclusionsBuilder
	{
		/// <summary>
		/// Sends each condition to its target through GetTarget and ANDs it into that target's
		/// filter unchanged. A null sequence does nothing. A condition with no Field, or with a
		/// table other than the four handled ones, throws NotSupportedException.
		/// </summary>
		public static void ApplyAdditionalExclusions(Incident template, IEnumerable<ICondition> conditions)
		{
			if (conditions != null)
			{
				foreach (ICondition condition in conditions)
				{
					IDatabaseSelectable target = GetTarget(template
						, condition);
					target.SelectFilter.And(condition);
				}
			}
		}
		/// <summary>
		/// Applies only the exclusions that every exporter has in common. If any exporter yields no
		/// exclusion condition, nothing is applied. An empty exporter sequence also applies
		/// nothing. The sequence is enumerated more than once, so it must give the same exporters
		/// each time.
		/// </summary>
		public static void ApplyExclusions(Incident template, IEnumerable<IExporter> exporters)
		{
			List<ExporterTargetExclusions> allExporterExclusions = new List<ExporterTargetExclusions>();
			foreach (IExporter exporter in exporters)
			{
				ExporterExclusionsBuilder.ExporterTargetExclusions exporterTargetExclusions = new ExporterExclusionsBuilder.ExporterTargetExclusions();
				allExporterExclusions.Add(exporterTargetExclusions);
				ICondition exporterExclusionConditions = GetExporterExclusionConditions(exporter
					);
				// One exporter without exclusions means no exclusion can be common to all, so the
				// list is dropped and the loop stops early.
				if (exporterExclusionConditions == null)
				{
					allExporterExclusions = null;
					break;
				}
				exporterTargetExclusions.AddExclusion(exporterExclusionConditions);
			}
			if (allExporterExclusions != null
				&& allExporterExclusions.Count > 0)
			{
				KeyValuePair<Field, ICondition>[] someOverlappingExclusions = null;
				foreach (ExporterExclusionsBuilder.ExporterTargetExclusions exporterExclusions in allExporterExclusions)
				{
					KeyValuePair<Field, ICondition>[] thisSetOfExclusions = exporterExclusions.TargetExclusions.ToArray();
					if (someOverlappingExclusions == null)
					{
						someOverlappingExclusions = thisSetOfExclusions;
					}
					else
					{
						// Matching is by each condition's Value string, not by Field. Example: the
						// first exporter has values {a, b} and the second has {b, c};
						// intersectingValues is {b}, and only the first exporter's entries with b
						// are kept. The surviving entries therefore always come from the first
						// exporter's set.
						string[] intersectingValues = someOverlappingExclusions.Select((KeyValuePair<Field, ICondition> x) => x.Value.Value).Intersect(thisSetOfExclusions.Select((KeyValuePair<Field, ICondition> y) => y.Value.Value)).ToArray<string>();
						someOverlappingExclusions = someOverlappingExclusions.Where((KeyValuePair<Field, ICondition> x) => intersectingValues.Contains(x.Value.Value)).ToArray<KeyValuePair<Field, ICondition>>();
					}
				}
				if (someOverlappingExclusions != null
					&& someOverlappingExclusions.Length > 0)
				{
					// Several entries can pair the same table with the same condition, so
					// Contains, using KeyValuePair equality, keeps each pair only once before it
					// is ANDed.
					List<KeyValuePair<Table, ICondition>> tableConditions = new List<KeyValuePair<Table, ICondition>>();
					foreach (KeyValuePair<Field, ICondition> keyValuePair in someOverlappingExclusions)
					{
						KeyValuePair<Table, ICondition> item = new KeyValuePair<Table, ICondition>(keyValuePair.Key.Table, keyValuePair.Value);
						if (!tableConditions.Contains(item))
						{
							tableConditions.Add(item);
						}
					}
					foreach (KeyValuePair<Table, ICondition> tableCondition in tableConditions)
					{
						IDatabaseSelectable target = GetTarget(template
							, tableCondition.Key);
						if (exporters.Count<IExporter>() == 1
							&& exporters.Single<IExporter>().Type == ExporterType.Download)
						{
							target.SelectFilter.OrderBy.Clear();
						}
						// The Reverse of the shared condition is ANDed here, whereas
						// ApplyAdditionalExclusions ANDs its conditions as given.
						target.SelectFilter.And(tableCondition.Value.Reverse);
					}
				}
			}
		}
		public static void ApplyExclusions(Incident template, IExporter exporter)
		{
			ApplyExclusions(template
				, exporter.AsEnumerable<IExporter>());
		}
		/// <summary>
		/// Returns a new copy of the customer override, made by serializing it to XML and
		/// deserializing it back, so changes to the result are made on the copy. Returns null when
		/// the exporter has no override.
		/// </summary>
		public static ICondition GetExporterExclusionConditions(IExporter exporter)
		{
			ICondition customerOverride = CustomerExportExclusionOverrides.GetCustomerOverride(exporter
				);
			return (customerOverride != null) ? Vellalor.digiTICKET.Utilities.Xml.Serialization.Deserialize<ICondition>(Vellalor.digiTICKET.Utilities.Xml.Serialization.Serialize(customerOverride), new Type[0]) : null;
		}
		private static IDatabaseSelectable GetTarget(Incident currentObject, ICondition condition)
		{
			return ExporterExclusionsBuilder.GetTarget(currentObject
				, ExporterExclusionsBuilder.GetTargetField(condition));
		}
		private static IDatabaseSelectable GetTarget(Incident currentObject, Field field)
		{
			if (field == null)
			{
				throw new NotSupportedException();
			}
			return ExporterExclusionsBuilder.GetTarget(currentObject
				, field.Table);
		}
		/// <summary>
		/// Maps a table name to the object whose SelectFilter owns that table. Ticket resolves to
		/// Tickets[0], so only the first ticket's filter is changed. A null table, a null name or
		/// any other name throws NotSupportedException.
		/// </summary>
		private static IDatabaseSelectable GetTarget(Incident currentObject, Table table)
		{
			if (table == null)
			{
				throw new NotSupportedException();
			}
			string tableName = table.Name;
			if (tableName != null)
			{
				if (tableName == "Incident")
				{
					return currentObject;
				}
				if (tableName == "Ticket")
				{
					return currentObject.Tickets[0];
				}
				if (tableName == "Defendant")
				{
					return currentObject.Defendant;
				}
				if (tableName == "Officer")
				{
					return currentObject.Officer;
				}
			}
			throw new NotSupportedException();
		}
		/// <summary>
		/// Takes the first Field among the condition's own and descendant values, or null when
		/// there is none. That Field's table decides where the condition is applied.
		/// </summary>
		private static Field GetTargetField(ICondition condition)
		{
			return (from x in condition.GetDescendantAndSelfValues().OfType<Field>()
				select x).FirstOrDefault<Field>();
		}
		/// <summary>
		/// Holds one exporter's exclusions as Field-condition pairs, flattened so that each nested
		/// condition can be matched on its own across exporters.
		/// </summary>
		private class ExporterTargetExclusions
		{
			private readonly List<KeyValuePair<Field, ICondition>> _TargetExclusions;
			public IEnumerable<KeyValuePair<Field, ICondition>> TargetExclusions
			{
				get
				{
					return this._TargetExclusions;
				}
			}
			public ExporterTargetExclusions()
			{
				this._TargetExclusions = new List<KeyValuePair<Field, ICondition>>();
			}
			/// <summary>
			/// Adds one entry for the condition itself and one for each descendant condition. Each
			/// entry is keyed by that condition's own first Field, which may be null.
			/// </summary>
			public void AddExclusion(ICondition condition)
			{
				if (condition == null)
				{
					throw new ArgumentNullException("condition");
				}
				foreach (ICondition current in condition.GetDescendantAndSelfConditions())
				{
					Field targetField = ExporterExclusionsBuilder.GetTargetField(current
						);
					this._TargetExclusions.Add(new KeyValuePair<Field, ICondition>(targetField, current));
				}
			}
		}
		public static class Tickets
		{
			internal static ICondition Warnings
			{
				get
				{
					return XsqlValueExtends.IsEqual(Ticket.Where.IsWarning, (object)true);
				}
			}
			internal static ICondition Parking
			{
				get
				{
					return XsqlValueExtends.IsEqual(Ticket.Where.IsParking, (object)true);
				}
			}
			public static class ProcessStatuses
			{
				internal static ICondition Void
				{
					get
					{
						// The VOID parameter id is looked up in ParameterCache.Default on every
						// access.
						return XsqlValueExtends.IsEqual(Ticket.Where.ProcessStatusParameterId, (object)ParameterCache.Default.Lookup("ProcessStatuses", "VOID").ParameterId);
					}
				}
				internal static ICondition Declined
				{
					get
					{
						return XsqlValueExtends.IsEqual(Ticket.Where.ProcessStatusParameterId, (object)ParameterCache.Default.Lookup("ProcessStatuses", "Declined").ParameterId);
					}
				}
				internal static ICondition VoidOrDeclined
				{
					get
					{
						// Combines the two status conditions with Or, so each access repeats both
						// parameter lookups.
						return XsqlExtends.Or(ExporterExclusionsBuilder.Tickets.ProcessStatuses.Void, ExporterExclusionsBuilder.Tickets.ProcessStatuses.Declined);
					}
				}
			}
		}
		public static class Ordinances
		{
			public static ICondition OrdinanceCategory(int categoryNumber, string value)
			{
				return ExporterExclusionsBuilder.Ordinances.OrdinanceCategory(categoryNumber, new string[]
				{
					value
				});
			}
			/// <summary>
			/// Matches ordinances whose category at categoryNumber (1 to 10) has a key equal to any
			/// entry in values, ignoring case under the current culture. The resulting condition
			/// always targets Ticket.Where.OrdinanceId.
			/// </summary>
			public static ICondition OrdinanceCategory(int categoryNumber, IEnumerable<string> values)
			{
				string[] ordinanceIds = (from x in OrdinanceCache.Default
					where values.Contains(ExporterExclusionsBuilder.Ordinances.GetOrdinanceCategoryKey(categoryNumber, x
						), StringComparer.CurrentCultureIgnoreCase)
					select x.OrdinanceId).ToArray<string>();
				// Count / 2 truncates. With 7 cached ordinances the limit is 3, so 3 matches are
				// sent as In, while 4 matches become NotIn over the other 3 ids.
				BinaryConditionType binaryConditionType;
				// Whichever list is shorter is sent to the database: with 100 cached ordinances
				// and 70 matches, the 30 non-matches are sent with NotIn instead.
				if (ordinanceIds.Length <= OrdinanceCache.Default.Count / 2)
				{
					binaryConditionType = BinaryConditionType.In;
				}
				else
				{
					binaryConditionType = BinaryConditionType.NotIn;
					// The cache is enumerated a second time for the complement, so the result
					// relies on OrdinanceCache.Default not changing between the two passes.
					ordinanceIds = (from x in OrdinanceCache.Default
						where !values.Contains(ExporterExclusionsBuilder.Ordinances.GetOrdinanceCategoryKey(categoryNumber, x), StringComparer.CurrentCultureIgnoreCase)
						select x.OrdinanceId).ToArray<string>();
				}
				return XsqlValueExtends.ComparedTo(Ticket.Where.OrdinanceId, ordinanceIds, binaryConditionType);
			}
			/// <summary>
			/// Returns the key of the chosen category parameter, or null when that category is
			/// unset. Numbers outside 1 to 10 throw ArgumentOutOfRangeException.
			/// </summary>
			private static string GetOrdinanceCategoryKey(int categoryNumber, IOrdinance ordinance)
			{
				IParameter parameter;
				switch (categoryNumber)
				{
				case 1:
					parameter = ordinance.Category1;
					break;
				case 2:
					parameter = ordinance.Category2;
					break;
				case 3:
					parameter = ordinance.Category3;
					break;
				case 4:
					parameter = ordinance.Category4;
					break;
				case 5:
					parameter = ordinance.Category5;
					break;
				case 6:
					parameter = ordinance.Category6;
					break;
				case 7:
					parameter = ordinance.Category7;
					break;
				case 8:
					parameter = ordinance.Category8;
					break;
				case 9:
					parameter = ordinance.Category9;
					break;
				case 10:
					parameter = ordinance.Category10;
					break;
				default:
					throw new ArgumentOutOfRangeException("categoryNumber");
				}
				return (parameter != null) ? parameter.Key : null;
			}
			/// <summary>
			/// Selects ordinances whose external id at externalIdIndex is null or empty. It uses
			/// the same shorter-list choice of In or NotIn as OrdinanceCategory. With an empty
			/// cache both counts are 0, so an In condition over no ids is built.
			/// </summary>
			public static ICondition EmptyOrdinanceExternalId(int externalIdIndex)
			{
				string[] ordinanceIds = (from x in OrdinanceCache.Default
					where string.IsNullOrEmpty(x.ExternalIds[externalIdIndex
						])
					select x.OrdinanceId).ToArray<string>();
				BinaryConditionType binaryConditionType;
				if (ordinanceIds.Length <= OrdinanceCache.Default.Count / 2)
				{
					binaryConditionType = BinaryConditionType.In;
				}
				else
				{
					binaryConditionType = BinaryConditionType.NotIn;
					ordinanceIds = (from x in OrdinanceCache.Default
						where !string.IsNullOrEmpty(x.ExternalIds[externalIdIndex])
						select x.OrdinanceId).ToArray<string>();
				}
				return XsqlValueExtends.ComparedTo(Ticket.Where.OrdinanceId, ordinanceIds, binaryConditionType);
			}
		}
	}
}
