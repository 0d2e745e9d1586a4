/*
 * Reaches into a doc comment control through reflection, using its private label fields
 * m_labelTitle and m_labelDesc and its public SetComment method. The lookups are cached in static
 * fields from the type of the first control wrapped, and every later wrapper reuses them. The
 * labels are read lazily and cached for each instance.
 */
namespace Vellalor.digiTICKET.Controls.PropertyGridEx.Supporting
{
   using System;
   using System.Drawing;
   using System.Reflection;
   using System.Windows.Forms;

   internal class DocCommentWrapper
   {
      private const BindingFlags GET_FIELD_FLAGS = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField;

      private Control _DocComment;
      private Label _Title;
      private Label _Description;

      public Label Title
      {
         get
         {
            if (_Title == null)
               _Title = (Label)_DocCommentTitleFieldInfo.GetValue(_DocComment);

            return _Title;
         }
      }

      public Label Description
      {
         get
         {
            if (_Description == null)
               _Description = (Label)_DocCommentDescriptionFieldInfo.GetValue(_DocComment);

            return _Description;
         }
      }

      public Image Image
      {
         get { return _DocComment.BackgroundImage; }
         set { _DocComment.BackgroundImage = value; }
      }

      /// <summary>
      /// Shared by all instances, so every wrapped control has to be of the same type as the first
      /// one.
      /// </summary>
      private static FieldInfo _DocCommentTitleFieldInfo;
      private static FieldInfo _DocCommentDescriptionFieldInfo;
      private static MethodInfo _SetCommentMethodInfo;

      public DocCommentWrapper(Control docComment)
      {
         _DocComment = docComment;

         if (_SetCommentMethodInfo == null)
            _SetCommentMethodInfo = docComment.GetType().GetMethod("SetComment");

         if (_DocCommentTitleFieldInfo == null)
            _DocCommentTitleFieldInfo = docComment.GetType().GetField("m_labelTitle", GET_FIELD_FLAGS);

         if (_DocCommentDescriptionFieldInfo == null)
            _DocCommentDescriptionFieldInfo = docComment.GetType().GetField("m_labelDesc", GET_FIELD_FLAGS);
      }

      public void SetComment(string title, string description)
      {
         // Calls the control's own SetComment, passing the title first and the description second.
         _SetCommentMethodInfo.Invoke(_DocComment, new Object[] { title, description });
      }
   }
}
