/*
 * Holds one font family and a normal em size and hands out five sets of text styles sized from it,
 * each built on first request and then cached in its own field. Each size is the normal size times
 * a fixed factor, so a normal size of 12 gives 9, 12, 15, 18 and 21 for Small, Normal, Large,
 * Larger and ExtraLarge. Disposal, reached through the base class's Dispose, disposes and clears
 * only the sets that were built.
 */
using System.Drawing;

namespace Vellalor.digiTICKET.Utilities.Drawing 
{
	public class FontGroup  : Disposable, IFontGroup
	{
		/// <summary>
		/// Scale factors applied to the normal em size; Normal uses the size unchanged.
		/// </summary>
		private const float SMALL_FACTOR 		= 0.75f;
		private const float LARGE_FACTOR 		= 1.25f;
		private const float LARGER_FACTOR 	= 1.50f; // <-- 150%
		private const float EXTRA_LARGE_FACTOR 	= 1.75f;
		private readonly FontFamily _Family;
		private readonly float _EmNormalSize;

		internal FontGroup(FontFamily family, float emNormalSize) 
		{
			_Family = family;
			_EmNormalSize = emNormalSize;
		}

		private ITextStyles _Small;
		public ITextStyles Small
		{
			get
			{
				// Built only when first read; later reads return the same instance until disposal
				// clears the field.
				if (_Small == null)
				{
					_Small = new TextStyles(_Family, _EmNormalSize * SMALL_FACTOR);
				}
				return _Small;
			}
		}

		private ITextStyles _Normal;
		public ITextStyles Normal
		{
			get
			{
				if (_Normal == null)
				{
					_Normal = new TextStyles(_Family, _EmNormalSize);
				}
				return _Normal;
			}
		}

		private ITextStyles _Large;
		public ITextStyles Large
		{
			get
			{
				if (_Large == null)
				{
					_Large = new TextStyles(_Family, _EmNormalSize * LARGE_FACTOR);
				}
				return _Large;
			}
		}

		private ITextStyles _Larger;
		public ITextStyles Larger
		{
			get
			{
				if (_Larger == null)
				{
					_Larger = new TextStyles(_Family, _EmNormalSize * LARGER_FACTOR);
				}
				return _Larger;
			}
		}

		private ITextStyles _ExtraLarge;
		public ITextStyles ExtraLarge
		{
			get
			{
				if (_ExtraLarge == null)
				{
					_ExtraLarge = new TextStyles(_Family, _EmNormalSize * EXTRA_LARGE_FACTOR);
				}
				return _ExtraLarge;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (_Small != null)
			{
				_Small.Dispose();
				_Small = null;
			}
			if (_Normal != null)
			{
				_Normal.Dispose();
				_Normal = null;
			}
			if (_Large != null)
			{
				_Large.Dispose();
				_Large = null;
			}
			if (_ExtraLarge != null)
			{
				_ExtraLarge.Dispose();
				_ExtraLarge = null;
			}
			if (_Larger != null)
			{
				_Larger.Dispose();
				_Larger = null;
			}
			base.Dispose(disposing);
		}
	}
}
