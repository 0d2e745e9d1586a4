/*
 * Wraps a Windows Forms control, reaching its non-public title and description label fields and
 * its public SetComment method by reflection. The member lookups are cached in static fields from
 * the runtime type of the first control wrapped and are reused by every later instance, while each
 * instance caches the two labels the first time they are read.
 */
using sr = System.Reflection;
using swf = System.Windows.Forms;

using Vellalor.digiTICKET.Utilities;
using System.Windows.Forms.Design;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.PropertyGrid2.Supporting
{
    internal class DocCommentWrapper
    {
        /// <summary>
        /// Matches non-public instance fields; GetField with these flags does not see private
        /// fields declared on a base class.
        /// </summary>
        private const sr.BindingFlags GET_FIELD_FLAGS = sr.BindingFlags.NonPublic | sr.BindingFlags.Instance | sr.BindingFlags.GetField;

        private swf.Control _DocComment;
        private swf.Label _Title;
        private swf.Label _Description;

        private static sr.FieldInfo _DocCommentTitleFieldInfo;
        private static sr.FieldInfo _DocCommentDescriptionFieldInfo;

        private static sr.MethodInfo _SetCommentMethodInfo;

        public swf.Label Title
        {
            get
            {
                if (_Title == null)
                {
                    // Read from the wrapped control on first access and cached for this wrapper.
                    _Title = (swf.Label)_DocCommentTitleFieldInfo.GetValue(_DocComment);
                }
                return _Title;
            }
        }

        public swf.Label Description
        {
            get
            {
                if (_Description == null)
                {
                    _Description = (swf.Label)_DocCommentDescriptionFieldInfo.GetValue(_DocComment);
                }
                return _Description;
            }
        }

        public System.Drawing.Image Image
        {
            get { return _DocComment.BackgroundImage; }
            set { _DocComment.BackgroundImage = value; }
        }


        public DocCommentWrapper(swf.Control docComment)
        {
            _DocComment = docComment;

            // Filled only on first construction, so every wrapped control is expected to share the
            // first one's type.
            if (_SetCommentMethodInfo == null)
            {
                _SetCommentMethodInfo = docComment.GetType().GetMethod("SetComment");
            }


            if (_DocCommentTitleFieldInfo == null)
            {
                _DocCommentTitleFieldInfo = docComment.GetType().GetField("m_labelTitle", GET_FIELD_FLAGS);
            }
            if (_DocCommentDescriptionFieldInfo == null)
            {
                _DocCommentDescriptionFieldInfo = docComment.GetType().GetField("m_labelDesc", GET_FIELD_FLAGS);
            }
        }

        public void SetComment(string title, string description)
        {
            // Invokes the cached SetComment on the wrapped control, passing title then
            // description.
            _SetCommentMethodInfo.Invoke(_DocComment, new object[] { title, description });
        }
    }
}
