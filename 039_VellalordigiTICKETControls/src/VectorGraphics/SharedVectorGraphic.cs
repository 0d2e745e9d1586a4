namespace Vellalor.digiTICKET.Controls.VectorGraphics
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Threading;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Utilities.Annotations;
	using Svg;

	/// <summary>
	/// Represents a thread safe wrapper around a <see cref="VectorGraphic"/> and its rasterized forms.
	/// </summary>
	public class SharedVectorGraphic : VectorGraphic
	{
		/// <summary>
		/// Cache for the image at the graphic's own size; it is built lazily and disposed by
		/// ClearCachedImages.
		/// </summary>
		private Image _DefaultRasterized;

		/// <summary>
		/// Cache of rasterized images keyed by requested size. It is set to null when cleared and
		/// re-created on the next sized Rasterize call.
		/// </summary>
		private IDictionary<Size, Image> _Rasterized = new Dictionary<Size, Image>();

		private VectorGraphic _VectorGraphic;

		public SharedVectorGraphic( [NotNull] VectorGraphic vectorGraphic )
		{
			if( vectorGraphic == null ) throw new ArgumentNullException( "vectorGraphic" );
			_VectorGraphic = vectorGraphic;
		}

		/// <summary>
		/// Disposes any images previously rasterized.
		/// </summary>
		private void ClearCachedImages()
		{
			// Swapping in null before disposing means later Rasterize calls make a new image
			// instead of returning the disposed one.
			using( Interlocked.Exchange( ref _DefaultRasterized, null ) )
			{
				// Dispose default rasterized image
			}

			// The whole dictionary is detached first, then each image is disposed, so callers
			// holding a returned image will see it disposed.
			IDictionary<Size, Image> images = Interlocked.Exchange( ref _Rasterized, null );
			if( images != null )
			{
				lock( images )
				{
					foreach( Image image in images.Values )
					{
						image.Dispose();
					}
					images.Clear();
				}
			}
		}

		/// <summary>
		/// The clone wraps its own copy of the graphic and starts with empty caches.
		/// </summary>
		public override object Clone()
		{
			EnsureNotDisposed();
			return new SharedVectorGraphic( (VectorGraphic)_VectorGraphic.Clone() );
		}

		/// <summary>
		/// Gets the bounds of the image.
		/// </summary>
		/// <param name="x">The bounding rectangle's X coordinate</param>
		/// <param name="y">The bounding rectangle's Y coordinate</param>
		/// <param name="width">The bounding rectangle's width</param>
		/// <param name="height">The bounding rectangle's height</param>
		/// <param name="specified">The bounds that were specified.</param>
		protected internal override void GetBounds( out int x, out int y, out int width, out int height, BoundsSpecified specified )
		{
			EnsureNotDisposed();
			_VectorGraphic.GetBounds( out x, out y, out width, out height, specified );
		}

		public override Image Rasterize()
		{
			EnsureNotDisposed();
			// The check and the assignment are not atomic, so two threads racing here can each
			// rasterize, and one image is then not kept.
			if( _DefaultRasterized == null )
			{
				_DefaultRasterized = _VectorGraphic.Rasterize();
			}
			return _DefaultRasterized;
		}

		public override Image Rasterize( int width, int height )
		{
			EnsureNotDisposed();
			int defaultWidth, defaultHeight, _;
			GetBounds( out _, out _, out defaultWidth, out defaultHeight, BoundsSpecified.Size );
			// A request at the default size reuses the default image instead of adding an equal
			// entry to the size cache. For example, with 32x32 bounds, Rasterize(32, 32) returns
			// the same instance as Rasterize().
			if( ( defaultWidth == width ) && ( defaultHeight == height ) )
			{
				return Rasterize();
			}

			return Rasterize( new Size( width, height ) );
		}

		/// <summary>
		/// Callers must not dispose the returned image, since it stays in the cache and is handed
		/// to later callers.
		/// </summary>
		private Image Rasterize( Size size )
		{
			// The dictionary is null after a clear, so it is re-created here.
			IDictionary<Size, Image> rasterized = _Rasterized;
			if( rasterized == null )
			{
				IDictionary<Size, Image> created = new Dictionary<Size, Image>();
				rasterized = Interlocked.CompareExchange( ref _Rasterized, created, null ) ?? created;
			}

			Image image;
			lock( rasterized )
			{
				if( !rasterized.TryGetValue( size, out image ) )
				{
					image = _VectorGraphic.Rasterize( size.Width, size.Height );
					rasterized[size] = image;
				}
			}
			return image;
		}

		public override void RotateFlip( RotateFlipType rotateFlipType )
		{
			EnsureNotDisposed();
			// RotateNoneFlipNone leaves the image unchanged, so the caches are kept.
			if( rotateFlipType != RotateFlipType.RotateNoneFlipNone )
			{
				_VectorGraphic.RotateFlip( rotateFlipType );
				ClearCachedImages();
			}
		}

		/// <summary>
		/// Sets the bounds of the image.
		/// </summary>
		/// <param name="x">The bounding rectangle's X coordinate.</param>
		/// <param name="y">The bounding rectangle's Y coordinate.</param>
		/// <param name="width">The bounding rectangle's width.</param>
		/// <param name="height">The bounding rectangle's height.</param>
		/// <param name="specified">The bounds that the values should be applied to.</param>
		protected internal override void SetBounds( int x, int y, int width, int height, BoundsSpecified specified )
		{
			EnsureNotDisposed();
			_VectorGraphic.SetBounds( x, y, width, height, specified );
			// Every cached size is stale once the bounds change, so all cached images are
			// disposed.
			ClearCachedImages();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				ClearCachedImages();
			}
			base.Dispose( disposing );
		}
	}
}
