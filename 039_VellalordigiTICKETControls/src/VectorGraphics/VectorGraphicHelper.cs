/*
 * Turns an image source into an Image and hashes image sources. GetCurrentImage resolves a source
 * by priority: first an explicit image, then a vector graphic rasterized at the default size, then
 * an ImageList entry by index and otherwise by key. GetImage throws for a type it does not handle,
 * while TryGetImage reports such cases as false. A vector graphic is hashed by rasterizing it at
 * 24×24 and hashing that bitmap.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Comparers;

namespace Vellalor.digiTICKET.Controls.VectorGraphics
{
	public static class VectorGraphicHelper
	{
		#region Static Methods

		public static Image GetCurrentImage([CanBeNull] Image image, [CanBeNull] VectorGraphic vector,
			[CanBeNull] ImageList imageList, int imageIndex, [CanBeNull] string imageKey, Size defaultImageSize)
		{
			Image result = image;

			if (result == null)
			{
				Size imageSize = defaultImageSize;

				// The vector is used only when both default dimensions are positive. With a zero
				// size, the ImageList is consulted even if a vector is given.
				if (vector != null && defaultImageSize.Width > 0 && defaultImageSize.Height > 0)
				{
					result = vector.Rasterize(imageSize.Width, imageSize.Height);
				}
				else if (imageList != null)
				{
					// An index of -1 means there is no index, and only then is the key used; a
					// null or empty key leaves the result null.
					if (imageIndex != -1)
					{
						result = imageList.Images[imageIndex];
					}
					else if (!String.IsNullOrEmpty(imageKey))
					{
						result = imageList.Images[imageKey];
					}
				}
			}

			return result;
		}

		[SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly",
			Justification = "Type name is a valid service type name.")]
		public static int GetHashCode([NotNull] object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			int result;

			// Only a Bitmap takes the image path. Any other Image reaches the VectorGraphic test
			// and, if that fails, throws NotSupportedException.
			Bitmap bitmap = value as Bitmap;
			Image image = bitmap;
			if (image != null)
			{
				result = GetHashCode(image);
			}
			else
			{
				VectorGraphic vectorGraphic;
				if ((vectorGraphic = value as VectorGraphic) != null)
				{
					result = GetHashCode(vectorGraphic);
				}
				else
				{
					throw new NotSupportedException();
				}
			}

			return result;
		}

		private static int GetHashCode([NotNull] Image value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			Bitmap bitmap = value as Bitmap;
			if (bitmap == null)
			{
				throw new NotSupportedException();
			}

			return HashCodeHelper.GetHashCode(bitmap);
		}

		private static int GetHashCode([NotNull] VectorGraphic value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			int result;
			// The hash depends only on this 24×24 raster, so two vectors that rasterize
			// identically at that size hash alike. The raster is disposed once it has been hashed.
			using (Image resource = value.Rasterize(24, 24))
			{
				result = GetHashCode(resource);
			}

			return result;
		}

		[NotNull]
		[SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly",
			Justification = "Type name is a valid service type name.")]
		public static Image GetImage([NotNull] object image, Size defaultImageSize)
		{
			if (image == null)
			{
				throw new ArgumentNullException("image");
			}

			Image result;

			Image source;
			if ((source = image as Image) != null)
			{
				result = source;
			}
			else
			{
				VectorGraphic vectorGraphic;
				if ((vectorGraphic = image as VectorGraphic) != null)
				{
					// The raster size comes from the caller's defaultImageSize, unlike the fixed
					// 24×24 used for hashing.
					result = vectorGraphic.Rasterize(defaultImageSize.Width, defaultImageSize.Height);
				}
				else
				{
					throw new NotSupportedException();
				}
			}

			return result;
		}

		/// <summary>
		/// A null or unsupported input leaves result null and returns false; a rasterization that
		/// yields null also returns false.
		/// </summary>
		public static bool TryGetImage(object image, Size defaultImageSize, out Image result)
		{
			result = null;
			if (image != null)
			{
				Image sourceImage;
				if ((sourceImage = image as Image) != null)
				{
					result = sourceImage;
				}
				else
				{
					VectorGraphic vectorGraphic;
					if ((vectorGraphic = image as VectorGraphic) != null)
					{
						result = vectorGraphic.Rasterize(defaultImageSize.Width, defaultImageSize.Height);
					}
				}
			}

			return result != null;
		}

		#endregion
	}
}
