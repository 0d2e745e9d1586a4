/*
 * Supplies a process-wide factory for WinForms controls and the project's own controls, through a
 * replaceable IComponentProvider. Reading Default builds the built-in provider on first use,
 * unless another implementation was assigned first. The built-in provider looks the requested type
 * up in a fixed table of constructor delegates and casts the delegate's result to T.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Layout;

namespace Vellalor.digiTICKET.Controls
{
    public static class ComponentProvider
    {
        /// <summary>
        /// Backing field for Default. It stays null until the first read or assignment.
        /// </summary>
        private static IComponentProvider _Default;

        public static IComponentProvider Default
        {
            get
            {
                // Because of this call, a read never returns null. The built-in provider is
                // created only when no provider is stored yet.
                EnsureDefault();

                return _Default;
            }
            set
            {
                // Null is accepted here. The next read then replaces it with a fresh built-in
                // provider.
                _Default = value;
            }
        }

        private static void EnsureDefault()
        {
            if (_Default == null)
            {
                _Default = new DefaultComponentProvider();
            }
        }

        /// <summary>
        /// Built-in provider used when no other implementation has been assigned to Default.
        /// </summary>
        private class DefaultComponentProvider : IComponentProvider
        {
            public T CreateComponent<T>()
            {
                Func<object> provider;

                // The lookup matches the exact type, so subclasses are not found. For example,
                // CreateComponent<Form>() finds the Form entry, while a type derived from Form has
                // no key and throws InvalidOperationException naming that type.
                if (!_Providers.TryGetValue(typeof(T), out provider))
                {
                    throw new InvalidOperationException(string.Format("Cannot locate provider for type '{0}'", typeof(T).Name));
                }

                // The delegate runs on every call, so each call returns a new instance. The Label
                // entry throws NotSupportedException from inside the delegate, and that exception
                // leaves this method unchanged.
                return (T)provider();
            }

            /// <summary>
            /// The style name is ignored, so this gives the same result as the parameterless
            /// overload.
            /// </summary>
            public T CreateComponent<T>(string altStyleName)
            {
                return CreateComponent<T>();
            }

            /// <summary>
            /// Table keyed by exact type, filled by an instance field initializer when the provider
            /// is constructed. Each delegate builds its key type, so the cast in CreateComponent
            /// matches. Label is listed only so that it fails with a pointer to LabelProvider.
            /// ListViewItem is built with empty text.
            /// </summary>
            private IDictionary<Type, Func<object>> _Providers = new Dictionary<Type, Func<object>>
                                                                 {
                                                                     { typeof(Button), () => new Button() },
                                                                     { typeof(CalendarControl), () => new CalendarControl() },
                                                                     { typeof(CheckBox), () => new CheckBox() },
                                                                     { typeof(CheckedListBox), () => new CheckedListBox() },
                                                                     { typeof(ComboBox), () => new ComboBox() },
                                                                     { typeof(ContextMenu), () => new ContextMenu() },
                                                                     { typeof(Control), () => new Control() },
                                                                     { typeof(DataGridView), () => new DataGridView() },
                                                                     { typeof(Form), () => new Form() },
                                                                     { typeof(GroupBox), () => new GroupBox() },
                                                                     { typeof(HScrollBar), () => new HScrollBar() },
                                                                     { typeof(ImageList), () => new ImageList() },
                                                                     { typeof(ItemsControl), () => new ItemsControl() },
                                                                     { typeof(Label), () => { throw new NotSupportedException("Use LabelProvider"); } },
                                                                     { typeof(LayoutControl), () => new LayoutControl() },
                                                                     { typeof(ListBox), () => new ListBox() },
                                                                     { typeof(ListView), () => new ListView() },
                                                                     { typeof(ListViewItem), () => new ListViewItem(string.Empty) },
                                                                     { typeof(ListViewItem.ListViewSubItem), () => new ListViewItem.ListViewSubItem() },
                                                                     { typeof(ColumnHeader), () => new ColumnHeader() },
                                                                     { typeof(MaskedTextBox), () => new MaskedTextBox() },
                                                                     { typeof(MainMenu), () => new MainMenu() },
                                                                     { typeof(MenuItem), () => new MenuItem() },
                                                                     { typeof(NumericUpDown), () => new NumericUpDown() },
                                                                     { typeof(Panel), () => new Panel() },
                                                                     { typeof(PictureBox), () => new PictureBox() },
                                                                     { typeof(ProgressBar), () => new ProgressBar() },
                                                                     { typeof(PropertyGrid), () => new PropertyGrid() },
                                                                     { typeof(SignatureCaptureControl), () => new SignatureCaptureControl() },
                                                                     { typeof(SplitContainer), () => new SplitContainer() },
                                                                     { typeof(StatusStrip), () => new StatusStrip() },
                                                                     { typeof(TabControl), () => new TabControl() },
                                                                     { typeof(TableLayoutPanel), () => new TableLayoutPanel() },
                                                                     { typeof(TabPage), () => new TabPage() },
                                                                     { typeof(TextBox), () => new TextBox() },
                                                                     { typeof(ToolStrip), () => new ToolStrip() },
                                                                     { typeof(ToolStripButton), () => new ToolStripButton() },
                                                                     { typeof(ToolStripDropDownButton), () => new ToolStripDropDownButton() },
                                                                     { typeof(ToolStripMenuItem), () => new ToolStripMenuItem() },
                                                                     { typeof(ToolStripSeparator), () => new ToolStripSeparator() },
                                                                     { typeof(ToolStripStatusLabel), () => new ToolStripStatusLabel() },
                                                                     { typeof(TrackBar), () => new TrackBar() },
                                                                     { typeof(TreeView), () => new TreeView() },
                                                                     { typeof(UserControl), () => new UserControl() },
                                                                     { typeof(VScrollBar), () => new VScrollBar() },
                                                                 };
        }
    }
}
