/*
 * Declares the full WinForms-style surface a Metro control exposes on top of IMetroComponent:
 * custom paint events, docking and anchoring, size limits, focus and selection queries, child
 * controls, context menus, tab order and a message router. Most property names and types match
 * public members of WinForms Control, so a class deriving from Control can implement them
 * implicitly. MessageRouter and the two paint events have no such counterpart. The attributes are
 * designer metadata only and change nothing at run time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroControl : IMetroComponent,
        Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying.IRelayThemeChanged,
        IMetroRendered, Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroPosition,
        System.ComponentModel.IComponent, System.IDisposable, System.Windows.Forms.IWin32Window
    {
        #region Events
        /// <summary>
        /// Both paint events carry MetroPaintEventArgs. The Category attribute groups them under
        /// Metro Appearance in the property grid's event list.
        /// </summary>
        [Category("Metro Appearance")]
        event EventHandler<MetroPaintEventArgs> CustomPaint;

        [Category("Metro Appearance")]
        event EventHandler<MetroPaintEventArgs> CustomPaintBackground;
        #endregion

        #region Properties
        /// <summary>
        /// RefreshProperties.Repaint redraws the property grid after a change. This matters because
        /// in WinForms, setting Dock or Anchor resets the other.
        /// </summary>
        [DefaultValue(AnchorStyles.Top | AnchorStyles.Left)]
        [Localizable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        AnchorStyles Anchor { get; set; }

        [Browsable(false)]
        [DefaultValue(typeof(Point), "0, 0")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Point AutoScrollOffset { get; set; }

        /// <summary>
        /// AutoSize is hidden from the grid, from code completion and from generated code.
        /// RefreshProperties.All makes the grid re-read every property after a change, because
        /// resizing alters other values such as Size.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Localizable(true)]
        [RefreshProperties(RefreshProperties.All)]
        bool AutoSize { get; set; }

        [DefaultValue(null)]
        [Localizable(true)]
        Image BackgroundImage { get; set; }

        [DefaultValue(ImageLayout.Tile)]
        [Localizable(true)]
        ImageLayout BackgroundImageLayout { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        bool CanFocus { get; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        bool CanSelect { get; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        bool Capture { get; }

        [DefaultValue(true)]
        bool CausesValidation { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Rectangle ClientRectangle { get; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Size ClientSize { get; set; }

        IContainer Container { get; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        bool ContainsFocus { get; }

        /// <summary>
        /// ContextMenu is hidden from the property grid, so ContextMenuStrip is the menu property
        /// shown there.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        ContextMenu ContextMenu { get; set; }

        [DefaultValue(null)]
        ContextMenuStrip ContextMenuStrip { get; set; }

        /// <summary>
        /// Content visibility tells the designer to serialize each child control in the collection,
        /// instead of assigning a new collection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        Control.ControlCollection Controls { get; }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        bool Created { get; }

        [AmbientValue(null)]
        Cursor Cursor { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Rectangle DisplayRectangle { get; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        bool Disposing { get; }

        [DefaultValue(DockStyle.None)]
        [Localizable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        DockStyle Dock { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        bool HasChildren { get; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        bool IsHandleCreated { get; }

        /// <summary>
        /// The ambient value 0, 0 marks an empty size as not set by this control; in WinForms, a 0,
        /// 0 maximum means no limit.
        /// </summary>
        [Localizable(true)]
        [AmbientValue(typeof(Size), "0, 0")]
        Size MaximumSize { get; set; }

        Messages.MessageRouter MessageRouter { get; }

        [Localizable(true)]
        Size MinimumSize { get; set; }

        [Browsable(false)]
        string Name { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        Control Parent { get; set; }

        [Browsable(false)]
        Size PreferredSize { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Region Region { get; set; }

        [MergableProperty(false)]
        [Localizable(true)]
        int TabIndex { get; set; }

        /// <summary>
        /// DispId gives TabStop a fixed COM dispatch identifier for automation clients.
        /// </summary>
        [DefaultValue(true)]
        [DispId(-516)]
        bool TabStop { get; set; }

        /// <summary>
        /// StringConverter lets the grid edit Tag as text, so a Tag set in the designer is a
        /// string, even though the property holds any object.
        /// </summary>
        [TypeConverter(typeof(StringConverter))]
        [DefaultValue(null), Localizable(false)]
        [Bindable(true)]
        object Tag { get; set; }

        bool UseWaitCursor { get; set; }
        #endregion
    }
}
