/*
 * Builds the view for the lookup results dialog. The caption is the description. The columns come
 * from the keys of the first match's ToDictionary. Each row comes from the dictionaries returned
 * by each match's ToDictionaries, turned into list items by a ScofflawListViewItemProvider. The
 * matches sequence is enumerated once for the columns and again for the rows, so a lazy sequence
 * is evaluated twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Modules.Modules.Scofflaws.Views;
using Vellalor.digiTICKET.Utilities.Converters;

namespace Vellalor.digiTICKET.Modules.Modules.Scofflaws.Controllers
{
	public class ScofflawLookupResultController<T, TScofflaw> :
		DialogController<ScofflawLookupResultView>
		where T : IDataFramework
		where TScofflaw : Scofflaw<T>
	{
		#region Fields

		private readonly string _Description;
		private readonly IEnumerable<TScofflaw> _Matches;

		#endregion

		#region Constructors

		public ScofflawLookupResultController(string description, IEnumerable<TScofflaw> matches)
		{
			if (matches == null)
			{
				throw new ArgumentNullException("matches");
			}

			_Description = description;
			_Matches = matches;
		}

		#endregion

		#region Methods

		protected override ScofflawLookupResultView ViewCreate()
		{
			return new ScofflawLookupResultView
			{
				Caption = _Description,
				Columns = GetColumns(_Matches),
				ItemProvider = new ScofflawListViewItemProvider(),
				ItemsSource = _Matches.SelectMany(x => x.ToDictionaries())
			};
		}

		/// <summary>
		/// Only the first match defines the columns, so an empty sequence gives a view with no
		/// columns.
		/// </summary>
		private static IEnumerable<IListViewColumn> GetColumns(IEnumerable<TScofflaw> matches)
		{
			TScofflaw first = matches.FirstOrDefault();

			if (first != null)
			{
				foreach (var pair in first.ToDictionary())
				{
					yield return new ScofflawListViewColumn
					{
						ImageIndex = -2,
						Text = pair.Key,
						TextAlign = HorizontalAlignment.Left,
						Converter = (pair.Value != null) ? SystemTypeConverter.GetDefault(pair.Value.GetType()) : null
					};
				}
			}
		}

		#endregion
	}
}
