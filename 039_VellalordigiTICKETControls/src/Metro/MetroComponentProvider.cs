/*
 * Creates WinForms components by requested type from a fixed table of factory delegates. For many
 * types it substitutes Metro-styled subclasses, and for the rest it builds plain instances. Both
 * CreateComponent overloads look up the exact type argument, call its factory for a new instance
 * each time and cast the result to T. The overload that takes a style name also requires the
 * result to be an IMetroComponent and then sets its style name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Layout;

namespace Vellalor.digiTICKET.Controls.Metro
{
    public class MetroComponentProvider : IComponentProvider
    {
        /// <summary>
        /// The table is keyed by exact type, so a subclass of a registered type has no entry and is
        /// rejected, and each lambda builds a fresh object per call. The Label entry exists but
        /// throws NotSupportedException when invoked, with a message naming LabelProvider.
        /// </summary>
        private IDictionary<Type, Func<Object>> _Providers = new Dictionary<Type, Func<Object>>
          {
            { typeof(Button), () => new MetroButton()},
            { typeof(CalendarControl), () => new CalendarControl()},
            { typeof(CheckBox), () => new MetroCheckBox()},
            { typeof(CheckedListBox), () => new MetroCheckedListBox()},
            { typeof(ComboBox), () => new MetroComboBox()},
            { typeof(ContextMenu), () => new MetroContextMenu()},
            { typeof(ContextMenuStrip), () => new MetroContextMenuStrip()},
            { typeof(Control), () => new Control()},
            { typeof(DataGridView), () => new MetroDataGridView()},
            { typeof(DateTimePicker), () => new MetroDateTimePicker()},
            { typeof(Form), () => new MetroForm()},
            { typeof(GroupBox), () => new GroupBox()},
            { typeof(HScrollBar), () => new HScrollBar()},
            { typeof(ImageList), () => new ImageList()},
            { typeof(ItemsControl), () => new ItemsControl()},
            { typeof(Label), () => { throw new NotSupportedException("Use LabelProvider"); } },
            { typeof(LayoutControl), () => new LayoutControl()},
            { typeof(ListBox), () => new MetroListBox()},
            { typeof(ListView), () => new MetroListView()},
            { typeof(ListViewItem), () => new MetroListViewItem()},
            { typeof(ListViewItem.ListViewSubItem), () => new MetroListViewSubItem()},
            { typeof(ColumnHeader), () => new MetroListViewColumnHeader()},
            { typeof(MaskedTextBox), () => new MaskedTextBox()},
            { typeof(MainMenu), () => new MainMenu()},
            { typeof(MenuItem), () => new MetroMenuItem()},
            { typeof(NumericUpDown), () => new MetroNumericUpDown()},
            { typeof(Panel), () => new MetroPanel()},
            { typeof(PictureBox), () => new PictureBox()},
            { typeof(ProgressBar), () => new MetroProgressBar()},
            { typeof(PropertyGrid), () => new PropertyGrid()},
            { typeof(SignatureCaptureControl), () => new SignatureCaptureControl() },
            { typeof(SplitContainer), () => new SplitContainer()},
            { typeof(StatusStrip), () => new MetroStatusStrip()},
            { typeof(TabControl), () => new MetroTabControl()},
            { typeof(TableLayoutPanel), () => new TableLayoutPanel()},
            { typeof(TabPage), () => new MetroTabPage()},
            { typeof(TextBox), () => new MetroTextBox()},
            { typeof(ToolStrip), () => new MetroToolStrip()},
            { typeof(ToolStripButton), () => new MetroToolStripButton()},
            { typeof(ToolStripDropDownButton), () => new MetroToolStripDropDownButton()},
            { typeof(ToolStripMenuItem), () => new MetroToolStripMenuItem()},
            { typeof(ToolStripSeparator), () => new MetroToolStripSeparator()},
            { typeof(ToolStripStatusLabel), () => new MetroToolStripStatusLabel()},
            { typeof(TrackBar), () => new MetroTrackBar()},
            { typeof(TreeView), () => new MetroTreeView()},
            { typeof(TreeNode), () => new MetroTreeNode()},
            { typeof(UserControl), () => new MetroUserControl()},
            { typeof(VScrollBar), () => new VScrollBar()}
        };

        public T CreateComponent<T>()
        {
            Func<Object> provider;
            // An unregistered type throws InvalidOperationException naming it; for example,
            // requesting RadioButton gives "Cannot locate provider for type 'RadioButton'".
            if (!_Providers.TryGetValue(typeof(T), out provider))
            {
                throw new InvalidOperationException(String.Format("Cannot locate provider for type '{0}'", typeof(T).Name));
            }
            // The cast succeeds only when the factory's object is assignable to T; for Label the
            // factory throws before the cast is reached.
            return (T)provider();
        }

        public T CreateComponent<T>(String altStyleName)
        {
            Func<Object> provider;
            if (!_Providers.TryGetValue(typeof(T), out provider))
            {
                throw new InvalidOperationException(String.Format("Cannot locate provider for type '{0}'", typeof(T).Name));
            }
            T result = (T)provider();
            // A factory whose object does not implement IMetroComponent makes this overload throw
            // InvalidOperationException, after that object has already been created.
            if (!(result is IMetroComponent))
            {
                throw new InvalidOperationException();
            }
            ((IMetroComponent)result).Style.Name = altStyleName;
            return result;
        }
    }
}
