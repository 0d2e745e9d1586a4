/*
 * Exposes a TextOverFilter's Color, Font and Text as pass-through properties over
 * DsFilter<TextOverFilter>, reading and writing BaseFilter directly. The parameterless constructor
 * wraps a newly created TextOverFilter.
 */
using System.Drawing;

namespace System.Native.DirectShow
{
   public class DsTextOverFilter : DsFilter<TextOverFilter>
   {
      #region Properties

      public Color Color
      {
         get { return BaseFilter.Color; }
         set { BaseFilter.Color = value; }
      }
      public Font Font
      {
         get { return BaseFilter.Font; }
         set { BaseFilter.Font = value; }
      }
      public string Text
      {
         get { return BaseFilter.Text; }
         set { BaseFilter.Text = value; }
      }

      #endregion

      #region Constructors

      public DsTextOverFilter(TextOverFilter filter)
         : base(filter)
      {

      }
      public DsTextOverFilter()
         : this(new TextOverFilter())
      {

      }

      #endregion
   }
}
