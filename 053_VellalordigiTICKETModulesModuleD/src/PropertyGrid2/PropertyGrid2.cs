using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;

using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.Supporting;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2
{
    /// <summary>
    /// PropertyGrid subclass that reaches private child controls of the base grid through
    /// reflection (help panel, command panel, grid view, toolbar) and wraps each one lazily on
    /// first use.
    /// </summary>
    public class PropertyGrid2 : PropertyGrid
    {
        #region Static Fields

        private const BindingFlags GET_FIELD_FLAGS = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// These names must match private fields of the framework PropertyGrid (the second name is
        /// Mono's, which has no hot commands pane). GetField returns null for a missing name, and
        /// the first access to the matching property then throws.
        /// </summary>
        private static readonly FieldInfo _DocCommentFieldInfo = typeof (PropertyGrid).GetField("doccomment", GET_FIELD_FLAGS) ?? typeof (PropertyGrid).GetField("help_panel", GET_FIELD_FLAGS);

        private static readonly FieldInfo _HotCommandsFieldInfo = typeof (PropertyGrid).GetField("hotcommands", GET_FIELD_FLAGS);

        private static readonly FieldInfo _PropertyGridViewFieldInfo = typeof (PropertyGrid).GetField("gridView", GET_FIELD_FLAGS) ?? typeof (PropertyGrid).GetField("property_grid_view", GET_FIELD_FLAGS);

        private static readonly FieldInfo _ToolStripFieldInfo = typeof (PropertyGrid).GetField("toolStrip", GET_FIELD_FLAGS) ?? typeof (PropertyGrid).GetField("toolbar", GET_FIELD_FLAGS);

        #endregion Static Fields

        #region Constructors

        /// <summary>
        /// Create a new instance of PropertyGrid2
        /// </summary>
        public PropertyGrid2()
        {
            InitializeComponent();
            _DefaultAttributes = new DefaultAttributesProvider();
            Padding = new Padding(10);
            // Double buffering and the view fore colour are applied only at run time, so the
            // designer shows the stock grid.
            if (!this.IsDesignMode()){
                SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                ViewForeColor = Color.FromArgb(0x01, 0x00, 0x00);
            }
        }

        #endregion Constructors

        #region Fields

        private BorderStyle _BorderStyle = BorderStyle.None;

        private DefaultAttributesProvider _DefaultAttributes;

        private DocCommentWrapper _DocComment;

        private bool _DrawFlatToolbar;

        private HotCommandsWrapper _HotCommands;

        private PropertyGridViewWrapper _PropertyGridView;

        private ToolStrip _ToolStrip;

        private static readonly object EVENT_BORDERSTYLECHANGED = new object();

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or Sets the auto size properties
        /// </summary>
        /// <value>Auto Size Properties</value>
        [Category("Behavior")]
        [Description("Move automatically the splitter to better fit all the properties shown.")]
        [DefaultValue(false)]
        public bool AutoSizeProperties
        {
            get{
                return PropertyGridView.AutoSizeProperties;
            }
            set{
                PropertyGridView.AutoSizeProperties = value;
            }
        }

        /// <summary>
        /// Gets or sets border style
        /// </summary>
        /// <value>The border style.</value>
        [Category("Appearance")]
        [DefaultValue(BorderStyle.None)]
        [Description("BorderStyle")]
        public BorderStyle BorderStyle
        {
            get{
                return _BorderStyle;
            }
            set{
                // Setting the same value does nothing, because RecreateHandle destroys and
                // rebuilds the window. During the rebuild CreateParams is read again, and that is
                // where the new border is applied.
                if (_BorderStyle != value){
                    _BorderStyle = value;
                    UpdateStyles();
                    RecreateHandle();
                    OnBorderStyleChanged(EventArgs.Empty);
                }
            }
        }

        protected override CreateParams CreateParams
        {
            get{
                // Every border bit is cleared first so that switching, for example, from
                // FixedSingle to Fixed3D never leaves both borders set.
                var cp = base.CreateParams;
                //Remove border
                cp.Style &= ~0x00020000;
                cp.Style &= ~0x00800000;
                cp.ExStyle &= ~0x00000200;
                #region [3.5] Handle;
                switch (_BorderStyle){
                    case BorderStyle.None:
                        break;
                    case BorderStyle.FixedSingle:
                        //Set border
                        cp.Style |= 0x00800000;
                        break;
                    case BorderStyle.Fixed3D:
                        //Set border
                        cp.ExStyle |= 0x00000200;
                        break;
                }
                #endregion
                return cp;
            }
        }

        /// <summary>
        /// The wrapper is built on first access from the base grid's private field, so it always
        /// wraps this instance's own child control.
        /// </summary>
        private DocCommentWrapper DocComment
        {
            get{
                EnsureDocComment();
                return _DocComment;
            }
        }

        /// <summary>
        /// Gets the doc comment description label
        /// </summary>
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Help Description Label.")]
        [DisplayName("HelpDescription")]
        [Browsable(true)]
        public Label DocCommentDescription
        {
            get{
                return DocComment.Description;
            }
        }

        /// <summary>
        /// Gets or sets the doc comment background image
        /// </summary>
        /// <value>The doc comment image</value>
        [Category("Appearance")]
        [Description("Help Image Background.")]
        [DisplayName("HelpImageBackground")]
        public Image DocCommentImage
        {
            get{
                return DocComment.Image;
            }
            set{
                DocComment.Image = value;
            }
        }

        /// <summary>
        /// Gets the doc comment title label
        /// </summary>
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Help Title Label.")]
        [DisplayName("HelpTitle")]
        [Browsable(true)]
        public Label DocCommentTitle
        {
            get{
                return DocComment.Title;
            }
        }

        /// <summary>
        /// Gets or sets draw flat toolbar
        /// </summary>
        /// <value>Draw Flat Toolbar</value>
        [Category("Appearance")]
        [Description("Draw a flat toolbar")]
        [DefaultValue(false)]
        public bool DrawFlatToolbar
        {
            get{
                return _DrawFlatToolbar;
            }
            set{
                // The renderer is applied straight away. Reading ToolStrip inside
                // ApplyToolStripRenderMode triggers EnsureToolStrip, which can apply the mode once
                // more.
                _DrawFlatToolbar = value;
                ApplyToolStripRenderMode(_DrawFlatToolbar);
            }
        }

        internal HotCommandsWrapper HotCommands
        {
            get{
                EnsureHotCommands();
                return _HotCommands;
            }
        }

        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or Sets providers
        /// </summary>
        /// <value>Providers</value>
        [Browsable(false)]
        public IAssociatedItemProvider<IPropertyIdentifier, object, AttributeCollection> PropertyAttributesProvider
        {
            get{
                return _DefaultAttributes.PropertyAttributesProvider;
            }
            set{
                _DefaultAttributes.PropertyAttributesProvider = value;
            }
        }

        /// <summary>
        /// Gets the property grid view
        /// </summary>
        private PropertyGridViewWrapper PropertyGridView
        {
            get{
                EnsurePropertyGridView();
                return _PropertyGridView;
            }
        }

        /// <summary>
        /// Gets or sets the selected object
        /// </summary>
        /// <value>The selected object</value>
        [Category("Behavior")]
        [DefaultValue(null)]
        [Description("Gets or sets the object for which the grid displays properties")]
        public new object SelectedObject
        {
            get{
                return base.SelectedObject;
            }
            set{
                // Assigning the object already shown skips the provider update and the repaint.
                if (base.SelectedObject != value){
                    OnSelectedObjectChanging(value, base.SelectedObject);
                    
                }
            }
        }

        /// <summary>
        /// Gets the tool strip object
        /// </summary>
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Toolbar object")]
        [DisplayName("Toolstrip")]
        [Browsable(true)]
        public ToolStrip ToolStrip
        {
            get{
                EnsureToolStrip();
                return _ToolStrip;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Apply Tool Strip Render Mode
        /// </summary>
        /// <param name="value">Draw flat toolbar</param>
        protected void ApplyToolStripRenderMode(bool value)
        {
            if (value){
                // A flat toolbar uses the system renderer. Otherwise the professional renderer is
                // used with the professional colours and square edges.
                ToolStrip.Renderer = new ToolStripSystemRenderer();
            }else{
                ToolStrip.Renderer = new ToolStripProfessionalRenderer(new ProfessionalColorTable()){
                    RoundedEdges = false
                };
            }
        }

        private void EnsureDocComment()
        {
            if (_DocComment == null){
                _DocComment = new DocCommentWrapper((Control)_DocCommentFieldInfo.GetValue(this));
            }
        }

        private void EnsureHotCommands()
        {
            if (_HotCommands == null){
                _HotCommands = new HotCommandsWrapper((Control)_HotCommandsFieldInfo.GetValue(this));
            }
        }

        /// <summary>
        /// Ensures the property grid view.
        /// </summary>
        private void EnsurePropertyGridView()
        {
            if (_PropertyGridView == null){
                _PropertyGridView = new PropertyGridViewWrapper(this, (Control)_PropertyGridViewFieldInfo.GetValue(this));
            }
        }

        /// <summary>
        /// Ensures the tool strip.
        /// </summary>
        private void EnsureToolStrip()
        {
            if (_ToolStrip == null){
                _ToolStrip = (ToolStrip)_ToolStripFieldInfo.GetValue(this);
                // If the base field is still null, _ToolStrip stays null and the next access
                // repeats the lookup.
                if (_ToolStrip != null){
                    ApplyToolStripRenderMode(_DrawFlatToolbar);
                }
            }
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        /// <summary>
        /// Move Splitter To
        /// </summary>
        /// <param name="x">The x.</param>
        public void MoveSplitterTo(int x)
        {
            PropertyGridView.SplitterX = x;
        }

        protected virtual void OnBorderStyleChanged(EventArgs e)
        {
            // Handlers are stored in the Events list under EVENT_BORDERSTYLECHANGED. When none is
            // stored, nothing is raised.
            if (Events[EVENT_BORDERSTYLECHANGED] is EventHandler handler){
                handler(this, e);
            }
        }

        /// <summary>
        /// Called when [selected object changing].
        /// </summary>
        /// <param name="newValue">The new value.</param>
        /// <param name="oldValue">The old value.</param>
        private void OnSelectedObjectChanging(object newValue, object oldValue)
        {
            // The attributes provider receives the new object before the base grid does, and
            // Refresh then repaints with both updated.
            _DefaultAttributes.SelectedObject = newValue;
            base.SelectedObject = newValue;
            Refresh();
        }

        /// <summary>
        /// Sets the comment.
        /// </summary>
        /// <param name="title">Comment title.</param>
        /// <param name="description">Comment description.</param>
        public void SetComment(string title, string description)
        {
            DocComment.SetComment(title, description);
        }

        #endregion Methods
    }
}
