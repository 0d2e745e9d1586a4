/*
 * Abstract base for the glyph parts of an InternalScrollBar. The constructor copies the parent's
 * rich-edit flag and orientation and records whether this part is the increasing one. All three
 * values are fixed after construction. The glyph comes only from the subclass's GlyphType.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
	using Vellalor.digiTICKET.Utilities.Annotations;

	internal abstract class InternalScrollBarChild : MetroGlyphComponent
	{
		private Boolean _IsIncrease;
		private Boolean _IsRichEdit;
		private Orientation _Orientation;

		public sealed override GlyphType Glyph
		{
			get
			{
				return this.GlyphType;
			}
			set
			{
				// The glyph is derived from GlyphType, so assigning it always throws.
				throw new NotSupportedException();
			}
		}

		protected abstract GlyphType GlyphType
		{
			get;
		}

		protected Boolean IsIncrease
		{
			get { return _IsIncrease; }
			private set { _IsIncrease = value; }
		}

		protected Boolean IsRichEdit
		{
			get { return _IsRichEdit; }
			private set { _IsRichEdit = value; }
		}

		protected new InternalScrollBar MetroParent
		{
			get
			{
				// The cast assumes the parent passed to the constructor, which must be an
				// InternalScrollBar.
				return (InternalScrollBar)base.MetroParent;
			}
		}

		internal Orientation Orientation
		{
			get { return _Orientation; }
			private set { _Orientation = value; }
		}

		protected InternalScrollBarChild([NotNull] InternalScrollBar parent, Boolean isIncrease)
			: base(parent)
		{
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			this.IsIncrease = isIncrease;
			this.IsRichEdit = parent.IsRichEdit;
			this.Orientation = parent.Orientation;
		}
	}
}
