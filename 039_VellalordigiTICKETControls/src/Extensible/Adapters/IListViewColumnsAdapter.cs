/*
 * Describes list-view columns as plain settable objects: an adapter exposes a replaceable sequence
 * of columns, each column carries width, image index, header text and alignment, and bound columns
 * add a data binding.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    public interface IListViewColumnsAdapter
    {
        IEnumerable<IListViewColumn> Columns { get; set; }
    }

    public interface IListViewColumn
    {
        /// <summary>
        /// These DefaultValue attributes are designer and serializer metadata only; they do not set
        /// the initial value of any implementer's property.
        /// </summary>
        [DefaultValue(60)]
        int Width { get; set; }

        [DefaultValue(-1)]
        int ImageIndex { get; set; }

        string Text { get; set; }

        [DefaultValue(HorizontalAlignment.Left)]
        HorizontalAlignment TextAlign { get; set; }
    }

    public interface IListViewBoundColumn : IListViewColumn
    {
        Utilities.Binding.IDataBinding Binding { get; set; }
    }
}
