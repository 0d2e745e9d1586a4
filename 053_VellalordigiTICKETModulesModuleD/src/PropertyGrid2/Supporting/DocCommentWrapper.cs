/*
 * Reaches into a property grid's comment pane through reflection to read its title and description
 * labels, set its background image and call its SetComment method. The constructor resolves the
 * method and the two label fields into static members shared by every instance. The Title and
 * Description getters then fetch the actual labels on first access and cache them per wrapper.
 * LabelOwner decides which object those fields are read from.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.Supporting
{
    internal class DocCommentWrapper
    {
        private const BindingFlags GET_FIELD_FLAGS = BindingFlags.Instance | BindingFlags.GetField | BindingFlags.NonPublic;

        #region Fields (3)

        private Control _DocComment;
        private Label _Title;
        private Label _Description;

        #endregion Fields

        #region Static Fields (3)

        /// <summary>
        /// Static, so they are resolved from whichever control is wrapped first and reused for
        /// every later wrapper.
        /// </summary>
        private static FieldInfo _DocCommentTitleFieldInfo;
        private static FieldInfo _DocCommentDescriptionFieldInfo;
        private static MethodInfo _SetCommentMethodInfo;

        #endregion Static Fields

        #region Properties (3)

        public Label Title
        {
            get
            {
                // Resolved on first read through LabelOwner and then held for the life of this
                // wrapper.
                if (_Title == null)
                    _Title = (Label)_DocCommentTitleFieldInfo.GetValue(LabelOwner);
                return _Title;
            }
        }

        public Label Description
        {
            get
            {
                if (_Description == null)
                    _Description = (Label)_DocCommentDescriptionFieldInfo.GetValue(LabelOwner);
                return _Description;
            }
        }

        /// <summary>
        /// Mono's pane is a plain panel: its labels are fields of the grid that holds it.
        /// </summary>
        private Object LabelOwner
        {
            // If the field's declaring type matches the pane's own type, the pane is read;
            // otherwise, as with the PropertyGrid fallback fields, the pane's parent is read.
            get { return _DocCommentTitleFieldInfo.DeclaringType.IsInstanceOfType(_DocComment) ? _DocComment : _DocComment.Parent; }
        }

        public Image Image
        {
            get
            {
                return _DocComment.BackgroundImage;
            }
            set
            {
                _DocComment.BackgroundImage = value;
            }
        }

        #endregion Properties

        #region Constructors (1)

        public DocCommentWrapper(Control docComment)
        {
            this._DocComment = docComment;

            if (_SetCommentMethodInfo == null)
                _SetCommentMethodInfo = docComment.GetType().GetMethod("SetComment");
            
            // First tries the private field on the pane's own type and, if that is absent, the
            // private field declared on PropertyGrid.
            if (_DocCommentTitleFieldInfo == null)
                _DocCommentTitleFieldInfo = docComment.GetType().GetField("m_labelTitle", GET_FIELD_FLAGS) ?? typeof(PropertyGrid).GetField("help_title_label", GET_FIELD_FLAGS);

            if (_DocCommentDescriptionFieldInfo == null)
                _DocCommentDescriptionFieldInfo = docComment.GetType().GetField("m_labelDesc", GET_FIELD_FLAGS) ?? typeof(PropertyGrid).GetField("help_description_label", GET_FIELD_FLAGS);
        }

        #endregion Constructors

        #region Methods (1)

        // Public Methods (1) 

        public void SetComment(String title, String description)
        {
            // Arguments go in title, description order to the pane's public SetComment method.
            _SetCommentMethodInfo.Invoke(_DocComment, new Object[] { title, description });
        }

        #endregion Methods
    }
}
