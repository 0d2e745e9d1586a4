using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.ComponentModel;
	using System.Drawing.Design;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms TextBox</summary>
	internal interface IMetroTextBox : IMetroWatermark, IMetroText, IMetroRenderedText, IMetroNcScrollableComponent, IMetroNcComponent, IMetroControl, IMetroComponent, System.ComponentModel.IComponent, System.IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged, System.Windows.Forms.IWin32Window
	{
		/// <inheritdoc cref="MetroClasses.StandardTextBox.AcceptsReturn"/>
		[DefaultValue(false)]
		bool AcceptsReturn { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.AcceptsTab"/>
		[DefaultValue(false)]
		bool AcceptsTab { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.AutoCompleteCustomSource"/>
		[Localizable(true), Editor("System.Windows.Forms.Design.ListControlStringCollectionEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor)), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(true)]
		System.Windows.Forms.AutoCompleteStringCollection AutoCompleteCustomSource { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.AutoCompleteMode"/>
		[DefaultValue(AutoCompleteMode.None), Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
		AutoCompleteMode AutoCompleteMode { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.AutoCompleteSource"/>
		[Browsable(true), DefaultValue(AutoCompleteSource.None), EditorBrowsable(EditorBrowsableState.Always)]
		AutoCompleteSource AutoCompleteSource { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.CanUndo"/>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		bool CanUndo { get; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.CharacterCasing"/>
		[DefaultValue(CharacterCasing.Normal)]
		CharacterCasing CharacterCasing { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.HideSelection"/>
		[DefaultValue(true)]
		bool HideSelection { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.Lines"/>
		[Editor("System.Windows.Forms.Design.StringArrayEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor)), Localizable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), MergableProperty(false)]
		string[] Lines { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.MaxLength"/>
		[Localizable(true), DefaultValue(32767)]
		int MaxLength { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.Multiline"/>
		[DefaultValue(false), Localizable(true), RefreshProperties(RefreshProperties.All)]
		bool Multiline { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.Modified"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		bool Modified { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.PasswordChar"/>
		[DefaultValue('\0'), Localizable(true), RefreshProperties(RefreshProperties.Repaint)]
		char PasswordChar { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.ReadOnly"/>
		[DefaultValue(false), RefreshProperties(RefreshProperties.Repaint)]
		bool ReadOnly { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.ScrollBars"/>
		[Localizable(true), DefaultValue(ScrollBars.None)]
		ScrollBars ScrollBars { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.SelectedText"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		string SelectedText { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.SelectionLength"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		int SelectionLength { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.SelectionStart"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		int SelectionStart { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.ShortcutsEnabled"/>
		[DefaultValue(true)]
		bool ShortcutsEnabled { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.TextLength"/>
		[Browsable(false)]
		int TextLength { get; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.UseSystemPasswordChar"/>
		[DefaultValue(false), RefreshProperties(RefreshProperties.Repaint)]
		bool UseSystemPasswordChar { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTextBox.WordWrap"/>
		[DefaultValue(true), Localizable(true)]
		bool WordWrap { get; set; }
	}
}
