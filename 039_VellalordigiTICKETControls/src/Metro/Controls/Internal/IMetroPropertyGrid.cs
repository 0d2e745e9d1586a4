using System.Drawing.Design;
using System.Windows.Forms;
using Design = System.Windows.Forms.Design;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.ComponentModel;
	using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms PropertyGrid control with limited setter support for Metro UI styling</summary>
	/// <remarks>
	/// Although this control is mostly hard-coded for Metro UI Design, it exposes several properties via setters in order to
	/// properly control the styling of the PropertyGrid's contents.
	/// </remarks>
	internal interface IMetroPropertyGrid : IMetroContainerControl, IMetroScrollableControl, IMetroControl, IMetroComponent, IComponent, System.IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged, System.Windows.Forms.IWin32Window
	{
		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.BrowsableAttributes"/>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Advanced)]
		AttributeCollection BrowsableAttributes { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.CanShowCommands"/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
		bool CanShowCommands { get; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.CategoryForeColor"/>
		[DefaultValue(typeof(Color), "ControlText")]
		Color CategoryForeColor { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.CommandsBackColor"/>
		Color CommandsBackColor { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.CommandsForeColor"/>
		Color CommandsForeColor { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.CommandsLinkColor"/>
		Color CommandsLinkColor { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.CommandsActiveLinkColor"/>
		Color CommandsActiveLinkColor { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.CommandsDisabledLinkColor"/>
		Color CommandsDisabledLinkColor { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.CommandsVisible"/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
		bool CommandsVisible { get; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.CommandsVisibleIfAvailable"/>
		[DefaultValue(true)]
		bool CommandsVisibleIfAvailable { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.ContextMenuDefaultLocation"/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		System.Drawing.Point ContextMenuDefaultLocation { get; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.HelpBackColor"/>
		[DefaultValue(typeof(Color), "Control")]
		Color HelpBackColor { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.HelpForeColor"/>
		[DefaultValue(typeof(Color), "ControlText")]
		Color HelpForeColor { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.HelpVisible"/>
		[DefaultValue(true), Localizable(true)]
		bool HelpVisible { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.LineColor"/>
		[DefaultValue(typeof(Color), "InactiveBorder")]
		Color LineColor { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.PropertySort"/>
		[DefaultValue(PropertySort.CategorizedAlphabetical)]
		PropertySort PropertySort { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.PropertyTabs"/>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Advanced)]
		PropertyGrid.PropertyTabCollection PropertyTabs { get; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.SelectedObject"/>
		[DefaultValue(null)]
		object SelectedObject { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.SelectedObjects"/>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		object[] SelectedObjects { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.SelectedTab"/>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Advanced)]
		Design.PropertyTab SelectedTab { get; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.SelectedGridItem"/>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Advanced)]
		System.Windows.Forms.GridItem SelectedGridItem { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.Text"/>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		string Text { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.LargeButtons"/>
		[DefaultValue(false)]
		bool LargeButtons { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.ToolbarVisible"/>
		[DefaultValue(true)]
		bool ToolbarVisible { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.ViewBackColor"/>
		[DefaultValue(typeof(Color), "Window")]
		Color ViewBackColor { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.ViewForeColor"/>
		[DefaultValue(typeof(Color), "WindowText")]
		Color ViewForeColor { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.CollapseAllGridItems"/>
		void CollapseAllGridItems();

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.ExpandAllGridItems"/>
		void ExpandAllGridItems();
		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.Refresh"/>
		void Refresh();

		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.RefreshTabs"/>
		void RefreshTabs(PropertyTabScope tabScope);
		/// <inheritdoc cref="MetroClasses.StandardPropertyGrid.ResetSelectedProperty"/>
		void ResetSelectedProperty();
	}
}
