/*
 * Plain property bag describing one list view column: header text, alignment, image index, width,
 * and the converter used for its cell values.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;

namespace Vellalor.digiTICKET.Modules.Modules.Scofflaws
{
	internal class ScofflawListViewColumn :
		IListViewColumn
	{
		#region Properties

		public TypeConverter Converter
		{
			get;
			set;
		}

		public int ImageIndex
		{
			get;
			set;
		}

		public string Text
		{
			get;
			set;
		}

		public HorizontalAlignment TextAlign
		{
			get;
			set;
		}

		/// <summary>
		/// ScofflawLookupResultController never sets this, so its columns keep 0.
		/// </summary>
		public int Width
		{
			get;
			set;
		}

		#endregion
	}
}
