/*
 * Declares the combo-box surface of a Metro control: it joins the searchable-list, watermark,
 * text, theme-relay, rendered-text and drop-down contracts with auto-complete, drop-down sizing,
 * selection and sorting properties. Each property declared here has the name and type of a public
 * member of WinForms ComboBox, so a class deriving from ComboBox can satisfy them implicitly with
 * inherited members. The attributes carry designer metadata only; none of them sets or checks a
 * value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroComboBox : IMetroSearchableListControl, IMetroControl,
        IMetroWatermark, IMetroText, IRelayThemeChanged, IMetroRenderedText,
        IMetroDropDown
    {
        /// <summary>
        /// The collection editor is named by an assembly-qualified string, so it is resolved only
        /// at design time and needs no compile-time reference to System.Design. Content visibility
        /// makes the designer serialize the collection's items instead of assigning a new object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Editor("System.Windows.Forms.Design.ListControlStringCollectionEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof (UITypeEditor))]
        [Localizable(true)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        AutoCompleteStringCollection AutoCompleteCustomSource { get; set; }

        [Browsable(true)]
        [DefaultValue(AutoCompleteMode.None)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        AutoCompleteMode AutoCompleteMode { get; set; }

        [Browsable(true)]
        [DefaultValue(AutoCompleteSource.None)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        AutoCompleteSource AutoCompleteSource { get; set; }

        /// <summary>
        /// DefaultValue only tells the designer which value to leave out of generated code and show
        /// as unchanged. An implementer must itself start at 106, or the designer will write its
        /// real starting value out.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(106)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        int DropDownHeight { get; set; }

        [DefaultValue(ComboBoxStyle.DropDown)]
        [RefreshProperties(RefreshProperties.Repaint)]
        ComboBoxStyle DropDownStyle { get; set; }

        int DropDownWidth { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        bool DroppedDown { get; set; }

        [DefaultValue(true)]
        [Localizable(true)]
        bool IntegralHeight { get; set; }

        [Localizable(true)]
        int ItemHeight { get; set; }

        [DefaultValue(8)]
        [Localizable(true)]
        int MaxDropDownItems { get; set; }

        [DefaultValue(0)]
        [Localizable(true)]
        int MaxLength { get; set; }


        /// <summary>
        /// The selection is runtime state: it stays out of the grid and out of generated designer
        /// code, while Bindable still lets data binding target it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(true)]
        [Browsable(false)]
        object SelectedItem { get; set; }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        string SelectedText { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        int SelectionLength { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        int SelectionStart { get; set; }

        [DefaultValue(false)]
        bool Sorted { get; set; }
    }
}
