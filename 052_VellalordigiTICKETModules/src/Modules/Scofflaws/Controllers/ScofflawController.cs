/*
 * Looks up scofflaw records that match a value and shows any hits in a modal dialog. Lookup
 * rejects null, runs every record from Records through FilterMatches, and calls DisplayMatches
 * only if at least one record survives. FilterMatches keeps Normal matches until a record returns
 * MatchType.All. From then on, only All matches are returned. The dialog caption comes from the
 * ScofflawAttribute on TScofflaw, and a missing attribute throws when the matches are displayed.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.Modules.Scofflaws.Controllers
{
	public class ScofflawController<T, TScofflaw>
		where T : class, IDataFramework
		where TScofflaw : Scofflaw<T>, new()
	{
		#region Properties

		private string Description
		{
			get
			{
				// Reflection runs on every read, and DisplayMatches reads this property twice.
				ScofflawAttribute x = (ScofflawAttribute)Attribute.GetCustomAttribute(typeof(TScofflaw), typeof(ScofflawAttribute));

				if (x == null)
				{
					throw new InvalidOperationException("Scofflaw attribute not included");
				}

				return x.Description;
			}
		}

		protected virtual IEnumerable<TScofflaw> Records
		{
			get
			{
				return LocalDataAccess.Select<TScofflaw>();
			}
		}

		#endregion

		#region Methods

		protected virtual void DisplayMatches(IEnumerable<TScofflaw> matches)
		{
			using (ScofflawLookupResultController<T, TScofflaw> controller = new ScofflawLookupResultController<T, TScofflaw>(Description, matches))
			{
				object x;

				controller.TryInvoke(new object[] { Description }, out x);
			}
		}

		protected virtual IEnumerable<TScofflaw> FilterMatches(T value, IEnumerable<TScofflaw> items)
		{
			// Normal matches are buffered here because a later All match must be able to discard
			// them.
			IList<TScofflaw> x = new List<TScofflaw>();
			bool setAll = false;

			foreach (TScofflaw item in items)
			{
				switch (item.IsMatch(value))
				{
					case MatchType.None:
						break;
					case MatchType.Normal:
						if (!setAll)
						{
							x.Add(item);
						}
						break;
					// Example: records N1, A1, N2, A2 yield A1 and A2, while N1, N2 alone yield N1
					// and N2. All matches are yielded as soon as they are found.
					case MatchType.All:
						if (!setAll)
						{
							setAll = true;

							x = null;
						}

						yield return item;
						break;
					default:
						// A MatchType value outside the three handled cases stops the enumeration
						// with an exception.
						throw new ArgumentOutOfRangeException();
				}
			}

			if (!setAll)
			{
				foreach (TScofflaw item in x)
				{
					yield return item;
				}
			}
		}

		public virtual void Lookup(T value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			IEnumerable<TScofflaw> items;

			if (TryGetMatching(value, out items))
			{
				DisplayMatches(items);
			}
		}

		private bool TryGetMatching(T value, out IEnumerable<TScofflaw> result)
		{
			// FilterMatches is an iterator, so no record is tested until TryGetAny enumerates it.
			IEnumerable<TScofflaw> items = FilterMatches(value, Records);
			
			return items.TryGetAny(out result);
		}

		#endregion
	}
}
