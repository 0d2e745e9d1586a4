using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Exceptions;

namespace Vellalor.digiTICKET.Data.DataFramework
{
	/// <summary>
	/// Singleton cache of exporters keyed by integer id, with a secondary case-insensitive lookup
	/// by name.
	/// </summary>
	public class ExporterCache : DatabaseObjectCacheBase<int, string, IExporter>
	{
		#region Static Properties

		public static ExporterCache Default => _Default;

		#endregion

		#region Private Static Readonly Fields

		/// <summary>
		/// The private constructor means this instance is the only one; the provider finds it
		/// through the public static Default property.
		/// </summary>
		private static ExporterCache _Default = new ExporterCache();

		#endregion

		#region Public Properties

		public override Type ObjectType => typeof(Exporter);

		#endregion

		#region Protected Properties

		protected override IDatabaseObject LoadTemplate => new Exporter(DataFrameworkObject.AllAvailableTemplateParts)
		{
			Active = true,
		};

		#endregion

		#region Constructors: Private

		/// <summary>
		/// Names are matched with StringComparer.OrdinalIgnoreCase, so "Csv" and "CSV" resolve to
		/// the same exporter.
		/// </summary>
		private ExporterCache()
			: base(ComparableComparer<IExporter>.Default, EqualityComparer<int>.Default, x => x.Name, StringComparer.OrdinalIgnoreCase)
		{
		}

		#endregion

		#region Public Methods

		public IExporter Lookup(int exporterId)
		{
			// Ids start at 1; zero or a negative id is rejected before the cache is consulted.
			if (exporterId < 1)
				throw new ArgumentOutOfRangeException("exporterId");
			return this[exporterId];
		}

		public IExporter Lookup(string exporterName)
		{
			if (exporterName == null)
				throw new ArgumentNullException("exporterName");
			if (exporterName == String.Empty)
				throw new ArgumentEmptyException("exporterName");
			// First() throws when no exporter has this name; use TryLookup to test for presence
			// without an exception.
			return AltGetValue(exporterName).First();
		}

		/// <summary>
		/// Attempts to return the <see cref="Exporter"/> with the specified <see cref="Exporter.ExporterId"/>.
		/// </summary>
		/// <param name="exporterId">The <see cref="Exporter.ExporterId"/> of the <see cref="Exporter"/> to return.</param>
		/// <param name="exporter">When this method returns, contains the <see cref="Exporter"/> with the specified <see cref="Exporter.ExporterId"/>, if found; otherwise, <c>null</c>.</param>
		/// <returns><c>true</c>, if <see cref="Exporter"/> with the specified <see cref="Exporter.ExporterId"/> is found, otherwise <c>false</c>.</returns>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="exporterId"/> is less than 1. </exception>
		public bool TryLookup(int exporterId, out IExporter exporter)
		{
			if (exporterId < 1)
				throw new ArgumentOutOfRangeException("exporterId");
			return TryGetValue(exporterId, out exporter);
		}

		/// <summary>
		/// Attempts to return the first <see cref="Exporter"/> with the specified <see cref="Exporter.Name"/>.
		/// </summary>
		/// <param name="exporterName">The <see cref="Exporter.Name"/> of the <see cref="Exporter"/> to return.</param>
		/// <param name="result">When this method returns, contains the <see cref="Exporter"/> with the specified <see cref="Exporter.Name"/>, if found; otherwise, <c>null</c>.</param>
		/// <returns><c>true</c>, if a <see cref="Exporter"/> with the specified <see cref="Exporter.Name"/> is found, otherwise <c>false</c>.</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="exporterName"/> is <c>null</c>. </exception>
		/// <exception cref="ArgumentEmptyException"><paramref name="exporterName"/> is empty. </exception>
		public bool TryLookup(string exporterName, out IExporter result)
		{
			if (exporterName == null)
				throw new ArgumentNullException("exporterName");
			if (exporterName == String.Empty)
				throw new ArgumentEmptyException("exporterName");
			// This scans items by name rather than using the alternate key index, but uses the
			// same case-insensitive ordinal rule.
			return this.TryGetFirst(item => item.Name.Equals(exporterName, StringComparison.OrdinalIgnoreCase), out result);
		}

		#endregion
	}
}
