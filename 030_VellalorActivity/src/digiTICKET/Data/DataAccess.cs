/*
 * Runs server-side utility operations. Each public method checks its arguments, packs named
 * parameters into a dictionary, and calls ExecuteUtility. ExecuteUtility sends the request through
 * CommunicationsHelper and wraps the buffered response in a StreamReader using
 * VellalorEncoding.Default. Callers own and must dispose the readers returned.
 * UpdateAutoExportStatus instead reads the reply itself as a boolean, accepting either plain text
 * or an XML boolean element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Vellalor.Activity.digiTICKET.Communications;
using Vellalor.Activity.digiTICKET.Data;
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.digiTICKET.Utilities.Converters;
using Vellalor.Activity.Utils.Encoding;

namespace Vellalor.Activity.digiTICKET.Data
{
	public static class DataAccess
	{
		public static TextReader AutoExportRequest([NotNull] Uri uri, [NotNull] Version version, [NotNull] IApplicationUserCredentials credentials,
			[NotNull] string exporterName, int quantity, DateTime? becameEligibleFrom, DateTime? becameEligibleTo,
			List<string> citationNumbersToExclude, bool? isCitationNumbersToExcludeRaw, bool? includePreviouslyExported)
		{
			if (uri == null)
				throw new ArgumentNullException(nameof(uri));
			if (version == null)
				throw new ArgumentNullException(nameof(version));
			if (credentials == null)
				throw new ArgumentNullException(nameof(credentials));
			if (exporterName == null)
				throw new ArgumentNullException(nameof(exporterName));
			if (exporterName == string.Empty)
				throw new ArgumentException(@"Value is empty", nameof(exporterName));
			if (quantity < 1)
				throw new ArgumentOutOfRangeException(nameof(quantity));

			// Optional arguments go into the dictionary even when they are null.
			var dictionary = new Dictionary<string, object>
			{
				{"USERID", credentials.UserId},
				{"ExporterName", exporterName},
				{"Quantity", quantity},
				{"BecameEligibleFrom", becameEligibleFrom},
				{"BecameEligibleTo", becameEligibleTo},
				{"CitationNumbersToExclude", citationNumbersToExclude},
				{"IsCitationNumbersToExcludeRaw", isCitationNumbersToExcludeRaw},
				{"IncludePreviouslyExported", includePreviouslyExported}
			};
			return ExecuteUtility(uri, version, credentials, UtilityOption.AutoExportRequest, dictionary);
		}
		public static TextReader CreateExportData<T>([NotNull] Uri uri, [NotNull] Version version, [NotNull] IApplicationUserCredentials credentials, int exporterId,
			[NotNull] IEnumerable<T> items) where T : IDatabaseObject
		{
			if (uri == null)
				throw new ArgumentNullException(nameof(uri));
			if (version == null)
				throw new ArgumentNullException(nameof(version));
			if (credentials == null)
				throw new ArgumentNullException(nameof(credentials));
			if (exporterId < 1)
				throw new ArgumentOutOfRangeException(nameof(exporterId));
			if (items == null)
				throw new ArgumentNullException(nameof(items));

			var dictionary = new Dictionary<string, object>
			{
				{"ExporterId", exporterId},
				{"ActualExportItemIds", string.Join(",", items.Select(x => x.PrimaryKeyValue.ToString()).ToArray())}
			};
			return ExecuteUtility(uri, version, credentials, UtilityOption.CreateExportData, dictionary);
		}

		private static TextReader ExecuteUtility([NotNull] Uri uri, [NotNull] Version version, [NotNull] IApplicationCredentials credentials,
			UtilityOption option, [CanBeNull] IEnumerable<KeyValuePair<string, object>> optionParameters)
		{
			if (uri == null)
				throw new ArgumentNullException(nameof(uri));
			if (version == null)
				throw new ArgumentNullException(nameof(version));
			if (credentials == null)
				throw new ArgumentNullException(nameof(credentials));

			// A device name is sent only when the credentials carry a device; otherwise null is
			// passed.
			var device = credentials.TryGetDevice(out var value);
			var stream = CommunicationsHelper.Send(uri, version, credentials, device ? value.Name : null, option.ToString(), optionParameters);
			if (stream != null)
			{
				try
				{
					// The response stream is left at its end by the sender, so it is rewound
					// before the reader takes it over.
					stream.Seek(0, SeekOrigin.Begin);
					return new StreamReader(stream, VellalorEncoding.Default);
				}
				catch (Exception)
				{
					// Disposes the stream here, since no reader took ownership of it, then
					// rethrows.
					stream.Dispose();
					throw;
				}
			}
			return TextReader.Null;
		}

		public static TextReader GetTicketsByCitationNumber([NotNull] Uri uri, [NotNull] Version version, [NotNull] IApplicationUserCredentials credentials,
			[NotNull] string citationNumber, bool isRawCitationNumber, string ticketTypeKey)
		{
			if (uri == null)
				throw new ArgumentNullException(nameof(uri));
			if (version == null)
				throw new ArgumentNullException(nameof(version));
			if (credentials == null)
				throw new ArgumentNullException(nameof(credentials));
			if (citationNumber == null)
				throw new ArgumentNullException(nameof(citationNumber));
			if (citationNumber == string.Empty)
				throw new ArgumentException(@"Value is empty", nameof(citationNumber));

			var dictionary = new Dictionary<string, object>
			{
				{"USERID", credentials.UserId},
				{"CitationNumber", citationNumber},
				{"IsRawCitationNumber", isRawCitationNumber},
				{"TicketType", ticketTypeKey}
			};
			return ExecuteUtility(uri, version, credentials, UtilityOption.GetTicketsByCitationNumber, dictionary);
		}
		public static bool UpdateAutoExportStatus([NotNull] Uri uri, Version version, [NotNull] IApplicationUserCredentials credentials,
			[NotNull] string exporterName, [NotNull] string requestKey)
		{
			if (uri == null)
				throw new ArgumentNullException(nameof(uri));
			if (credentials == null)
				throw new ArgumentNullException(nameof(credentials));
			if (exporterName == null)
				throw new ArgumentNullException(nameof(exporterName));
			if (exporterName == null)
				throw new ArgumentNullException(nameof(exporterName));
			if (requestKey == null)
				throw new ArgumentNullException(nameof(requestKey));
			if (requestKey == null)
				throw new ArgumentNullException(nameof(requestKey));

			var dictionary = new Dictionary<string, object>
			{
				{"USERID", credentials.UserId},
				{"ExporterName", exporterName},
				{"AutoExportRequestKey", requestKey}
			};
			var reader = ExecuteUtility(uri, version, credentials, UtilityOption.UpdateAutoExportStatus, dictionary);
			// An empty reply is an error rather than false.
			if (reader.Peek() == -1)
				throw new InvalidOperationException();
			var text = reader.ReadToEnd();
			// A reply starting with "<", ignoring leading whitespace, is parsed as XML and the
			// root boolean element's text is used, so "<boolean>true</boolean>" becomes "true".
			// Other text is converted as is.
			if (!string.IsNullOrEmpty(text) && text.TrimStart().StartsWith("<"))
				text = XDocument.Parse(text).Element("boolean")?.Value;
			return TypeConverters.SystemTypeConverter<bool>.ConvertFromInvariantString(text);
		}
	}
}
