/*
 * Wraps a WinForms TreeView, held in _TreeView, in a controller that offers Control-style events
 * and properties under the same names. Each event's add and remove accessors pass the caller's
 * delegate to AddHandler or RemoveHandler, keyed by the matching EmulatedEvents member. Each
 * property reads or writes the same-named member of _TreeView and keeps no state of its own. The
 * implicit conversion hands out that same TreeView, so code that expects a control can take the
 * controller directly. Every property and the conversion dereference _TreeView, so that field must
 * be assigned before any of them is used.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController
{
    /// <summary>
    /// ツリービューをエミュレートするコントローラです。
    /// </summary>
    public partial class TreeViewController : IDisposable
    {
        #region エミュレートイベント定義

        /// <summary>
        /// コントロールの有効状態が変更された場合に発生します。
        /// </summary>
        public event EventHandler EnabledChanged
        {
            // The handler goes to AddHandler under the EmulatedEvents.EnabledChanged key instead
            // of a delegate field of this class. Every event below follows the same add/remove
            // pattern with its own key.
            add { AddHandler(EmulatedEvents.EnabledChanged, value); }
            // Remove uses the same key as add. If one key is changed without the other, add and
            // remove point at different events, and handlers can no longer be taken off.
            remove { RemoveHandler(EmulatedEvents.EnabledChanged, value); }
        }

        /// <summary>
        /// コントロールの BackColor プロパティ値が変更された場合に発生します。
        /// </summary>
        public event EventHandler BackColorChanged
        {
            // Pairs with the BackColor property below, which writes _TreeView.BackColor. The key
            // passed here must stay EmulatedEvents.BackColorChanged in both accessors.
            add { AddHandler(EmulatedEvents.BackColorChanged, value); }
            remove { RemoveHandler(EmulatedEvents.BackColorChanged, value); }
        }

        /// <summary>
        /// コントロールの BindingContext プロパティ値が変更された場合に発生します。
        /// </summary>
        public event EventHandler BindingContextChanged
        {
            // Pairs with the BindingContext property below. Note that BindingContext can change
            // because a parent's context changes, not only by assignment through this controller.
            add { AddHandler(EmulatedEvents.BindingContextChanged, value); }
            remove { RemoveHandler(EmulatedEvents.BindingContextChanged, value); }
        }

        /// <summary>
        /// コントロールの CausesValidation プロパティが変更された場合に発生します。
        /// </summary>
        public event EventHandler CausesValidationChanged
        {
            // Pairs with the CausesValidation property below, which forwards to the wrapped
            // TreeView.
            add { AddHandler(EmulatedEvents.CausesValidationChanged, value); }
            remove { RemoveHandler(EmulatedEvents.CausesValidationChanged, value); }
        }

        /// <summary>
        /// キーボードフォーカスやフォーカスキューステートのステータスが変わった時に発生します。
        /// </summary>
        public event UICuesEventHandler ChangeUICues
        {
            // UICuesEventHandler receives UICuesEventArgs, whose Changed flags tell whether focus
            // cues, keyboard cues or both were switched.
            add { AddHandler(EmulatedEvents.ChangeUICues, value); }
            remove { RemoveHandler(EmulatedEvents.ChangeUICues, value); }
        }

        /// <summary>
        /// コントロールがクリックされた場合に発生します。
        /// </summary>
        public event EventHandler Click
        {
            // Click uses plain EventHandler, so its handlers get no button or position. Subscribe
            // to MouseClick below when those are needed.
            add { AddHandler(EmulatedEvents.Click, value); }
            remove { RemoveHandler(EmulatedEvents.Click, value); }
        }

        /// <summary>
        /// ClientSize プロパティが変更された場合に発生します。
        /// </summary>
        public event EventHandler ClientSizeChanged
        {
            add { AddHandler(EmulatedEvents.ClientSizeChanged, value); }
            remove { RemoveHandler(EmulatedEvents.ClientSizeChanged, value); }
        }

        /// <summary>
        /// ContextMenu プロパティが変更された場合に発生します。
        /// </summary>
        [Browsable(false)]
        public event EventHandler ContextMenuChanged
        {
            // Browsable(false) hides this event from the property grid, matching the hidden
            // ContextMenu property, but code can still subscribe to it.
            add { AddHandler(EmulatedEvents.ContextMenuChanged, value); }
            remove { RemoveHandler(EmulatedEvents.ContextMenuChanged, value); }
        }

        /// <summary>
        /// ContextMenuStrip プロパティが変更された場合に発生します。
        /// </summary>
        public event EventHandler ContextMenuStripChanged
        {
            // Pairs with the ContextMenuStrip property below.
            add { AddHandler(EmulatedEvents.ContextMenuStripChanged, value); }
            remove { RemoveHandler(EmulatedEvents.ContextMenuStripChanged, value); }
        }

        /// <summary>
        /// コントロールのコレクションに、新しいコントロールが追加された時に発生します。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(true)]
        public event ControlEventHandler ControlAdded
        {
            // ControlEventArgs carries the child Control that was added. The attributes keep the
            // event in the designer but mark it advanced for editor completion.
            add { AddHandler(EmulatedEvents.ControlAdded, value); }
            remove { RemoveHandler(EmulatedEvents.ControlAdded, value); }
        }

        /// <summary>
        /// コレクションからコントロールが削除された時に発生します。
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public event ControlEventHandler ControlRemoved
        {
            // Keyed by EmulatedEvents.ControlRemoved. Its handlers get the removed child through
            // ControlEventArgs.Control.
            add { AddHandler(EmulatedEvents.ControlRemoved, value); }
            remove { RemoveHandler(EmulatedEvents.ControlRemoved, value); }
        }

        /// <summary>
        /// Cursor プロパティが変更された場合に発生します。
        /// </summary>
        public event EventHandler CursorChanged
        {
            add { AddHandler(EmulatedEvents.CursorChanged, value); }
            remove { RemoveHandler(EmulatedEvents.CursorChanged, value); }
        }

        /// <summary>
        /// コンポーネントが破棄された場合に発生します。
        /// </summary>
        public event System.EventHandler Disposed
        {
            // The fully qualified System.EventHandler is the same delegate type as the
            // EventHandler used by the other events. The class implements IDisposable, and this
            // event is keyed by EmulatedEvents.Disposed.
            add { AddHandler(EmulatedEvents.Disposed, value); }
            remove { RemoveHandler(EmulatedEvents.Disposed, value); }
        }

        /// <summary>
        /// Dock プロパティが変更された場合に発生します。
        /// </summary>
        public event EventHandler DockChanged
        {
            add { AddHandler(EmulatedEvents.DockChanged, value); }
            remove { RemoveHandler(EmulatedEvents.DockChanged, value); }
        }

        /// <summary>
        /// DoubleClick コントロールをダブルクリックした場合に発生します。
        /// </summary>
        public event EventHandler DoubleClick
        {
            // DoubleClick carries no mouse data. MouseDoubleClick below gives the button and
            // coordinates through MouseEventArgs.
            add { AddHandler(EmulatedEvents.DoubleClick, value); }
            remove { RemoveHandler(EmulatedEvents.DoubleClick, value); }
        }

        /// <summary>
        /// ドラッグ操作中に発生します。
        /// </summary>
        public event GiveFeedbackEventHandler GiveFeedback
        {
            // GiveFeedbackEventArgs exposes the drag Effect and UseDefaultCursors. A handler can
            // clear UseDefaultCursors and set its own cursor while a drag is under way.
            add { AddHandler(EmulatedEvents.GiveFeedback, value); }
            remove { RemoveHandler(EmulatedEvents.GiveFeedback, value); }
        }

        /// <summary>
        /// コントロールがフォーカスを受けた場合に発生します。
        /// </summary>
        public event EventHandler Enter
        {
            // Enter and Leave are the focus events meant for application code. GotFocus and
            // LostFocus below are marked advanced and hidden from the designer.
            add { AddHandler(EmulatedEvents.Enter, value); }
            remove { RemoveHandler(EmulatedEvents.Enter, value); }
        }

        /// <summary>
        /// フォーカスを受けた場合に発生します。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
        public event EventHandler GotFocus
        {
            // Browsable(false) and the Advanced state hide this event in the designer and editor
            // completion, as with LostFocus.
            add { AddHandler(EmulatedEvents.GotFocus, value); }
            remove { RemoveHandler(EmulatedEvents.GotFocus, value); }
        }

        /// <summary>
        /// Font プロパティが変更された場合に発生します。
        /// </summary>
        public event EventHandler FontChanged
        {
            add { AddHandler(EmulatedEvents.FontChanged, value); }
            remove { RemoveHandler(EmulatedEvents.FontChanged, value); }
        }

        /// <summary>
        /// ForeColor プロパティが変更された場合に発生します。
        /// </summary>
        public event EventHandler ForeColorChanged
        {
            add { AddHandler(EmulatedEvents.ForeColorChanged, value); }
            remove { RemoveHandler(EmulatedEvents.ForeColorChanged, value); }
        }

        /// <summary>
        /// コントロールのハンドルが作成された場合に発生します。
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public event EventHandler HandleCreated
        {
            // Hidden and marked advanced, like HandleDestroyed. Only code that works with the
            // window handle of the wrapped TreeView needs it.
            add { AddHandler(EmulatedEvents.HandleCreated, value); }
            remove { RemoveHandler(EmulatedEvents.HandleCreated, value); }
        }

        /// <summary>
        /// コントロールのハンドルが破棄された場合に発生します。
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public event EventHandler HandleDestroyed
        {
            add { AddHandler(EmulatedEvents.HandleDestroyed, value); }
            remove { RemoveHandler(EmulatedEvents.HandleDestroyed, value); }
        }

        /// <summary>
        /// 親コントロール経由で呼び出され、コントロールのヘルプが呼び出された場合に発生します。
        /// </summary>
        public event HelpEventHandler HelpRequested
        {
            // HelpEventArgs carries the mouse position and a Handled flag. Setting Handled keeps
            // the help request from passing on to the parent control.
            add { AddHandler(EmulatedEvents.HelpRequested, value); }
            remove { RemoveHandler(EmulatedEvents.HelpRequested, value); }
        }

        /// <summary>
        /// ImeMode プロパティが変更された場合に発生します。
        /// </summary>
        public event EventHandler ImeModeChanged
        {
            add { AddHandler(EmulatedEvents.ImeModeChanged, value); }
            remove { RemoveHandler(EmulatedEvents.ImeModeChanged, value); }
        }

        /// <summary>
        /// コントロールの表示領域が無効化された時発生します。
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public event InvalidateEventHandler Invalidated
        {
            // InvalidateEventArgs.InvalidRect gives the area that was invalidated, in client
            // coordinates.
            add { AddHandler(EmulatedEvents.Invalidated, value); }
            remove { RemoveHandler(EmulatedEvents.Invalidated, value); }
        }

        /// <summary>
        /// キーが押された場合に発生します。
        /// </summary>
        public event KeyEventHandler KeyDown
        {
            // KeyEventArgs gives KeyCode, the modifier flags, Handled and SuppressKeyPress.
            // Setting SuppressKeyPress stops the KeyPress that would follow.
            add { AddHandler(EmulatedEvents.KeyDown, value); }
            remove { RemoveHandler(EmulatedEvents.KeyDown, value); }
        }

        /// <summary>
        /// コントロールにフォーカスがある時、キーが押されたまま離されていない場合に発生します。
        /// </summary>
        public event KeyPressEventHandler KeyPress
        {
            // KeyPressEventArgs gives the produced character in KeyChar, not the physical key.
            // Setting Handled stops further processing of that character.
            add { AddHandler(EmulatedEvents.KeyPress, value); }
            remove { RemoveHandler(EmulatedEvents.KeyPress, value); }
        }

        /// <summary>
        /// コントロールにフォーカスがある時、押されたキーが離された場合に発生します。
        /// </summary>
        public event KeyEventHandler KeyUp
        {
            // Keyed by EmulatedEvents.KeyUp. Its handlers receive the same KeyEventArgs shape as
            // KeyDown.
            add { AddHandler(EmulatedEvents.KeyUp, value); }
            remove { RemoveHandler(EmulatedEvents.KeyUp, value); }
        }

        /// <summary>
        /// コントロールのサイズや位置が、コントロール内のインスタンスのサイズ変更、位置変更や追加、削除、等の
        /// 原因によって変更される前に発生します。
        /// </summary>
        public event LayoutEventHandler Layout
        {
            // LayoutEventArgs names the AffectedControl and AffectedProperty that caused the
            // layout pass. Either can be null when the layout was requested without a specific
            // cause.
            add { AddHandler(EmulatedEvents.Layout, value); }
            remove { RemoveHandler(EmulatedEvents.Layout, value); }
        }

        /// <summary>
        /// コントロールがフォーカスを失った時に発生します。
        /// </summary>
        public event EventHandler Leave
        {
            add { AddHandler(EmulatedEvents.Leave, value); }
            remove { RemoveHandler(EmulatedEvents.Leave, value); }
        }

        /// <summary>
        /// Location プロパティが変更された時に発生します。
        /// </summary>
        public event EventHandler LocationChanged
        {
            // Pairs with the position values that Bounds and Bottom below read from the wrapped
            // TreeView.
            add { AddHandler(EmulatedEvents.LocationChanged, value); }
            remove { RemoveHandler(EmulatedEvents.LocationChanged, value); }
        }

        /// <summary>
        /// フォーカスが失われた時に発生します。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
        public event EventHandler LostFocus
        {
            add { AddHandler(EmulatedEvents.LostFocus, value); }
            remove { RemoveHandler(EmulatedEvents.LostFocus, value); }
        }

        /// <summary>
        /// Margin プロパティに値が設定された時に発生します。
        /// </summary>
        public event EventHandler MarginChanged
        {
            add { AddHandler(EmulatedEvents.MarginChanged, value); }
            remove { RemoveHandler(EmulatedEvents.MarginChanged, value); }
        }

        /// <summary>
        /// Capture プロパティが変更された時に発生します。
        /// </summary>
        public event EventHandler MouseCaptureChanged
        {
            // Pairs with the Capture property below. Setting Capture through the controller
            // changes the TreeView's capture state, which this event reports.
            add { AddHandler(EmulatedEvents.MouseCaptureChanged, value); }
            remove { RemoveHandler(EmulatedEvents.MouseCaptureChanged, value); }
        }

        /// <summary>
        /// コントロールがクリックされた時に発生します。
        /// </summary>
        public event MouseEventHandler MouseClick
        {
            // MouseEventArgs gives Button, Clicks, X and Y relative to the control's client area.
            add { AddHandler(EmulatedEvents.MouseClick, value); }
            remove { RemoveHandler(EmulatedEvents.MouseClick, value); }
        }

        /// <summary>
        /// コントロールがダブルクリックされた時に発生します。
        /// </summary>
        public event MouseEventHandler MouseDoubleClick
        {
            add { AddHandler(EmulatedEvents.MouseDoubleClick, value); }
            remove { RemoveHandler(EmulatedEvents.MouseDoubleClick, value); }
        }

        /// <summary>
        /// マウスポインタがコントロール上にある時にマウスのボタンが押された場合に発生します。
        /// </summary>
        public event MouseEventHandler MouseDown
        {
            // Keyed by EmulatedEvents.MouseDown. Its MouseEventArgs has the same shape as
            // MouseClick's.
            add { AddHandler(EmulatedEvents.MouseDown, value); }
            remove { RemoveHandler(EmulatedEvents.MouseDown, value); }
        }

        /// <summary>
        /// マウス位置がコントロールに入った時に発生します。
        /// </summary>
        public event EventHandler MouseEnter
        {
            add { AddHandler(EmulatedEvents.MouseEnter, value); }
            remove { RemoveHandler(EmulatedEvents.MouseEnter, value); }
        }

        /// <summary>
        /// マウスがしばらくコントロール内にとどまっている時に発生します。
        /// </summary>
        public event EventHandler MouseHover
        {
            // Keyed by EmulatedEvents.MouseHover. It carries no position, so handlers that need
            // one must read the cursor themselves.
            add { AddHandler(EmulatedEvents.MouseHover, value); }
            remove { RemoveHandler(EmulatedEvents.MouseHover, value); }
        }

        /// <summary>
        /// マウスカーソルがコントロールから離れた時に発生します
        /// </summary>
        public event EventHandler MouseLeave
        {
            add { AddHandler(EmulatedEvents.MouseLeave, value); }
            remove { RemoveHandler(EmulatedEvents.MouseLeave, value); }
        }

        /// <summary>
        /// マウスカーソルがコントロール上を移動している時発生します。
        /// </summary>
        public event MouseEventHandler MouseMove
        {
            add { AddHandler(EmulatedEvents.MouseMove, value); }
            remove { RemoveHandler(EmulatedEvents.MouseMove, value); }
        }

        /// <summary>
        /// マウスポインタがコントロール上にある時にマウスのボタンが離された場合に発生します。
        /// </summary>
        public event MouseEventHandler MouseUp
        {
            add { AddHandler(EmulatedEvents.MouseUp, value); }
            remove { RemoveHandler(EmulatedEvents.MouseUp, value); }
        }

        /// <summary>
        /// コントロールにフォーカスがあり、マウスホイールが移動した場合に発生します。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
        public event MouseEventHandler MouseWheel
        {
            // MouseEventArgs.Delta is signed and counts in multiples of 120 per wheel notch. For
            // example, one notch away from the user gives 120, and two toward the user give -240.
            add { AddHandler(EmulatedEvents.MouseWheel, value); }
            remove { RemoveHandler(EmulatedEvents.MouseWheel, value); }
        }

        /// <summary>
        /// コントロールが移動した時発生します。
        /// </summary>
        public event EventHandler Move
        {
            // Keyed by EmulatedEvents.Move. LocationChanged above uses a separate key.
            add { AddHandler(EmulatedEvents.Move, value); }
            remove { RemoveHandler(EmulatedEvents.Move, value); }
        }

        /// <summary>
        /// Parent プロパティが変更された時に発生します。
        /// </summary>
        public event EventHandler ParentChanged
        {
            add { AddHandler(EmulatedEvents.ParentChanged, value); }
            remove { RemoveHandler(EmulatedEvents.ParentChanged, value); }
        }

        /// <summary>
        /// KeyDown イベントの前に、キーが押された場合に発生します。
        /// </summary>
        public event PreviewKeyDownEventHandler PreviewKeyDown
        {
            // Setting PreviewKeyDownEventArgs.IsInputKey to true marks a key as input. It then
            // reaches KeyDown instead of being consumed as a dialog or navigation key.
            add { AddHandler(EmulatedEvents.PreviewKeyDown, value); }
            remove { RemoveHandler(EmulatedEvents.PreviewKeyDown, value); }
        }

        /// <summary>
        /// Region プロパティが変更された時に発生します。
        /// </summary>
        public event EventHandler RegionChanged
        {
            add { AddHandler(EmulatedEvents.RegionChanged, value); }
            remove { RemoveHandler(EmulatedEvents.RegionChanged, value); }
        }

        /// <summary>
        /// コントロールのサイズが変更された時に発生します。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public event EventHandler Resize
        {
            // EditorBrowsable(Advanced) hides this event from basic completion lists. SizeChanged
            // below is the browsable counterpart.
            add { AddHandler(EmulatedEvents.Resize, value); }
            remove { RemoveHandler(EmulatedEvents.Resize, value); }
        }

        /// <summary>
        /// RightToLeft プロパティが変更された時に発生します。
        /// </summary>
        public event EventHandler RightToLeftChanged
        {
            add { AddHandler(EmulatedEvents.RightToLeftChanged, value); }
            remove { RemoveHandler(EmulatedEvents.RightToLeftChanged, value); }
        }

        /// <summary>
        /// RightToLeftLayout プロパティが変更された時発生します。
        /// </summary>
        public event EventHandler RightToLeftLayoutChanged
        {
            // Keyed by EmulatedEvents.RightToLeftLayoutChanged, which is separate from
            // RightToLeftChanged above.
            add { AddHandler(EmulatedEvents.RightToLeftLayoutChanged, value); }
            remove { RemoveHandler(EmulatedEvents.RightToLeftLayoutChanged, value); }
        }

        /// <summary>
        /// Size プロパティが変更された場合に発生します。
        /// </summary>
        public event EventHandler SizeChanged
        {
            add { AddHandler(EmulatedEvents.SizeChanged, value); }
            remove { RemoveHandler(EmulatedEvents.SizeChanged, value); }
        }

        /// <summary>
        /// コントロールのスタイルを設定するオペレーティングシステム API 呼び出しの結果として、
        /// Windows コントロールの ControlStyles プロパティの値が変更された場合に発生します。
        /// </summary>
        public event EventHandler StyleChanged
        {
            // Keyed by EmulatedEvents.StyleChanged. It carries no data about which style bit
            // changed.
            add { AddHandler(EmulatedEvents.StyleChanged, value); }
            remove { RemoveHandler(EmulatedEvents.StyleChanged, value); }
        }

        /// <summary>
        /// オペレーティングシステムのシステム色が変更された場合に発生します。
        /// </summary>
        public event EventHandler SystemColorsChanged
        {
            add { AddHandler(EmulatedEvents.SystemColorsChanged, value); }
            remove { RemoveHandler(EmulatedEvents.SystemColorsChanged, value); }
        }

        /// <summary>
        /// TabIndex プロパティが変更された場合に発生します。
        /// </summary>
        public event EventHandler TabIndexChanged
        {
            add { AddHandler(EmulatedEvents.TabIndexChanged, value); }
            remove { RemoveHandler(EmulatedEvents.TabIndexChanged, value); }
        }

        /// <summary>
        /// TabStop プロパティが変更された場合に発生します。
        /// </summary>
        public event EventHandler TabStopChanged
        {
            add { AddHandler(EmulatedEvents.TabStopChanged, value); }
            remove { RemoveHandler(EmulatedEvents.TabStopChanged, value); }
        }

        /// <summary>
        /// コントロールのデータが正当であることを検証した時に発生します。
        /// </summary>
        public event EventHandler Validated
        {
            // Keyed by EmulatedEvents.Validated. In WinForms this follows a Validating pass that
            // no handler cancelled.
            add { AddHandler(EmulatedEvents.Validated, value); }
            remove { RemoveHandler(EmulatedEvents.Validated, value); }
        }

        /// <summary>
        /// コントロールの格納データを検証している時発生します。
        /// </summary>
        public event CancelEventHandler Validating
        {
            // Setting CancelEventArgs.Cancel to true in a Validating handler keeps focus where it
            // is and suppresses Validated. Validation of the tree runs only when focus moves to a
            // control whose CausesValidation is true.
            add { AddHandler(EmulatedEvents.Validating, value); }
            remove { RemoveHandler(EmulatedEvents.Validating, value); }
        }

        /// <summary>
        /// Visible プロパティ値が変更された時に発生します。
        /// </summary>
        public event EventHandler VisibleChanged
        {
            // The last emulated event. It uses the same key in both accessors, like every event
            // above.
            add { AddHandler(EmulatedEvents.VisibleChanged, value); }
            remove { RemoveHandler(EmulatedEvents.VisibleChanged, value); }
        }

        #endregion

        #region エミュレートプロパティ定義

        /// <summary>
        /// ドロップ機能の有効化有無を取得/設定します。
        /// </summary>
        [DefaultValue(false)]
        public bool AllowDrop
        {
            get
            {
                // Reads straight from the wrapped TreeView. The controller keeps no copy, so a
                // value set directly on the TreeView is what this returns. Every property below
                // delegates in the same way.
                return _TreeView.AllowDrop;
            }
            set
            {
                // Setting true lets the wrapped TreeView act as a drop target. With false, the
                // default shown by the attribute, drops onto the tree are refused.
                _TreeView.AllowDrop = value;
            }
        }

        /// <summary>
        /// コントロールのアンカー位置を取得/設定します。
        /// </summary>
        [DefaultValue(AnchorStyles.Top | AnchorStyles.Left)]
        [Localizable(true)]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public AnchorStyles Anchor
        {
            get
            {
                return _TreeView.Anchor;
            }
            set
            {
                // Setting Anchor on a WinForms control resets its Dock to None, because the two
                // layout modes exclude each other.
                _TreeView.Anchor = value;
            }
        }

        /// <summary>
        /// 自動スクロールのオフセットを取得/設定します。
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DefaultValue(typeof(Point), "0, 0")]
        public Point AutoScrollOffset
        {
            get
            {
                return _TreeView.AutoScrollOffset;
            }
            set
            {
                // The offset is the point used when a scrollable parent scrolls this control into
                // view. It defaults to 0, 0, as the attribute states.
                _TreeView.AutoScrollOffset = value;
            }
        }

        /// <summary>
        /// コントロールの大きさを自動的に変更するか取得/設定します。
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Localizable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool AutoSize
        {
            get
            {
                return _TreeView.AutoSize;
            }
            set
            {
                // The attributes hide this property from the designer, editor completion and
                // serialization, so it can be changed only from code.
                _TreeView.AutoSize = value;
            }
        }

        /// <summary>
        /// ツリービューの背景色を取得/設定します。
        /// </summary>
        [DispId(-501)]
        public Color BackColor
        {
            get
            {
                return _TreeView.BackColor;
            }
            set
            {
                // Assigning Color.Empty makes the TreeView fall back to its parent's or the
                // default background instead of keeping an explicit color.
                _TreeView.BackColor = value;
            }
        }

        /// <summary>
        /// ツリービューの背景を取得/設定します。
        /// </summary>
        [DefaultValue(null)]
        [Localizable(true)]
        public Image BackgroundImage
        {
            get
            {
                return _TreeView.BackgroundImage;
            }
            set
            {
                // Null, the attribute default, means no background image. The Image object is
                // passed to the TreeView as is, not copied by this setter.
                _TreeView.BackgroundImage = value;
            }
        }

        /// <summary>
        /// 背景イメージがどのように表示されるか取得/設定します。
        /// </summary>
        [DefaultValue(ImageLayout.Tile)]
        [Localizable(true)]
        public ImageLayout BackgroundImageLayout
        {
            get
            {
                return _TreeView.BackgroundImageLayout;
            }
            set
            {
                // Tile, the attribute default, repeats the image. Other ImageLayout values center,
                // stretch or zoom it.
                _TreeView.BackgroundImageLayout = value;
            }
        }

        /// <summary>
        /// コントロールのデータバインディングを取得/設定します。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public BindingContext BindingContext
        {
            get
            {
                // When none has been set on the TreeView, Control.BindingContext returns its
                // parent's context. So this getter can return a value that was never assigned
                // here.
                return _TreeView.BindingContext;
            }
            set
            {
                _TreeView.BindingContext = value;
            }
        }

        /// <summary>
        /// ツリービューの境界線スタイルを取得/設定します。
        /// </summary>
        [DefaultValue(BorderStyle.Fixed3D)]
        [DispId(-504)]
        public BorderStyle BorderStyle
        {
            get
            {
                // The attribute default is Fixed3D. The border width affects how much of Bounds is
                // left for ClientRectangle.
                return _TreeView.BorderStyle;
            }
            set
            {
                _TreeView.BorderStyle = value;
            }
        }

        /// <summary>
        /// ツリービューの下端の位置を取得します。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public int Bottom
        {
            get
            {
                // Bottom equals Top plus Height in the parent's client coordinates, so Top 10 and
                // Height 200 give 210. It is read-only; move the tree through Bounds instead.
                return _TreeView.Bottom;
            }
        }

        /// <summary>
        /// ツリービュー境界を取得/設定します。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public Rectangle Bounds
        {
            get
            {
                return _TreeView.Bounds;
            }
            set
            {
                // Setting Bounds moves and resizes in one step, in parent client coordinates.
                // Bottom, ClientSize and ClientRectangle change along with it.
                _TreeView.Bounds = value;
            }
        }

        /// <summary>
        /// フォーカスを設定できる状態にあるか否かを示す値を返却します。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool CanFocus
        {
            get
            {
                // True only when the TreeView has a window handle and it and its parents are
                // visible and enabled. So it is false before the hosting form is shown.
                return _TreeView.CanFocus;
            }
        }

        /// <summary>
        /// 選択状態への変更が可能か否かを示す値を返却します。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool CanSelect
        {
            get
            {
                // Depends on the Selectable style plus visibility and enabled state up the parent
                // chain, so it can differ from CanFocus.
                return _TreeView.CanSelect;
            }
        }

        /// <summary>
        /// マウスイベントをキャプチャするかどうかを取得/設定します。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool Capture
        {
            get
            {
                return _TreeView.Capture;
            }
            set
            {
                // Setting true routes mouse input to the TreeView even outside its bounds until
                // capture is released. The change is reported through MouseCaptureChanged.
                _TreeView.Capture = value;
            }
        }

        /// <summary>
        /// フォーカスを受け取った時に検証を行なうか否かを取得/設定します。
        /// </summary>
        [DefaultValue(true)]
        public bool CausesValidation
        {
            get
            {
                return _TreeView.CausesValidation;
            }
            set
            {
                // This value decides whether the control losing focus is validated when this
                // TreeView receives focus. It does not decide whether the tree validates itself.
                _TreeView.CausesValidation = value;
            }
        }

        /// <summary>
        /// ツリービューのクライアント領域を取得します。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public Rectangle ClientRectangle
        {
            get
            {
                // ClientRectangle starts at 0, 0 and excludes borders and scroll bars. With the
                // default Fixed3D border, it is smaller than Bounds.
                return _TreeView.ClientRectangle;
            }
        }

        /// <summary>
        /// ツリービューのクライアント領域のサイズを取得/設定します。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public Size ClientSize
        {
            get
            {
                return _TreeView.ClientSize;
            }
            set
            {
                // Setting ClientSize resizes the whole control so the inner area matches the
                // value. With a border present, the resulting outer size is larger than the value
                // set.
                _TreeView.ClientSize = value;
            }
        }

        /// <summary>
        /// ツリービューの製造者を示す文言です。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Description("ControlCompanyNameDescr")]
        public String CompanyName
        {
            get
            {
                // Taken from the company attribute of the assembly that defines the control's
                // runtime type. For a plain TreeView, it reports the framework assembly's
                // metadata, not this program's.
                return _TreeView.CompanyName;
            }
        }

        /// <summary>
        /// ツリービュー、あるいはその子コントロールのいずれかが入力フォーカスを持つか否かを返却します。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool ContainsFocus
        {
            get
            {
                // True when the TreeView or any child control in Controls has input focus, whereas
                // Focused covers the control itself only.
                return _TreeView.ContainsFocus;
            }
        }

        /// <summary>
        /// ContextMenu コントロールに関連付けたショートカットメニューを取得/設定します。
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public ContextMenu ContextMenu
        {
            get
            {
                return _TreeView.ContextMenu;
            }
            set
            {
                // When both ContextMenu and ContextMenuStrip are set on a WinForms control,
                // ContextMenu takes precedence and is the one shown.
                _TreeView.ContextMenu = value;
            }
        }

        /// <summary>
        /// コントロールに関連付けるショートカットメニューを取得/設定します。
        /// </summary>
        [DefaultValue(null)]
        public ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return _TreeView.ContextMenuStrip;
            }
            set
            {
                // Null, the attribute default, leaves the tree without a strip menu. A strip
                // assigned here is shown only when ContextMenu is null.
                _TreeView.ContextMenuStrip = value;
            }
        }

        /// <summary>
        /// ツリービューの子コントロールのコレクションを取得します。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Control.ControlCollection Controls
        {
            get
            {
                // Returns the TreeView's live collection, so adding or removing controls through
                // it changes the TreeView's children directly. That is what ControlAdded and
                // ControlRemoved describe.
                return _TreeView.Controls;
            }
        }

        #endregion

        #region メンバ変数

        /// <summary>
        /// Instance of EmulatedEvents, the same type whose members key every event accessor above.
        /// </summary>
        private EmulatedEvents _CurrentEvents;

        /// <summary>
        /// The wrapped control is what every property, the Controls collection and the implicit
        /// conversion read. Nothing here checks it for null.
        /// </summary>
        private TreeView _TreeView;

        private int _InRelayOnCheckedChanged = 0;

        /// <summary>
        /// Kept on the controller itself instead of forwarded to _TreeView, unlike the properties
        /// above.
        /// </summary>
        private bool _CheckBoxesTriState;

        /// <summary>
        /// The controller's own node collection, of type TreeNodeControllerCollection. It is a
        /// separate field from the TreeNode objects in _TreeView.Nodes.
        /// </summary>
        private TreeNodeControllerCollection _Nodes;

        /// <summary>
        /// Typed as object, so it can hold any item and may be null.
        /// </summary>
        private object _SelectedItem;

        /// <summary>
        /// A TreeNodeController kept apart from _TreeView.SelectedNode, which is a plain TreeNode.
        /// </summary>
        private TreeNodeController _SelectedNode;

        /// <summary>
        /// Provider typed as IAssociatedItemProvider&lt;TreeNodeController&gt;, from the Providers
        /// namespace imported above.
        /// </summary>
        private IAssociatedItemProvider<TreeNodeController> _TreeNodeControllerProvider;

        #endregion

        #region メソッド
        #region 公開メソッド

        /// <summary>
        /// コントローラをツリービューに変換する演算子を提供します。
        /// </summary>
        /// <param name="value">コントローラ</param>
        /// <returns>変換対象のツリービュー</returns>
        public static implicit operator TreeView(TreeViewController value)
        {
            // Returns the wrapped instance itself, not a copy, so changes made through the result
            // are visible through the controller's properties. A null controller makes this line
            // throw NullReferenceException.
            return value._TreeView;
        }

        #endregion
        #endregion

    }
}
