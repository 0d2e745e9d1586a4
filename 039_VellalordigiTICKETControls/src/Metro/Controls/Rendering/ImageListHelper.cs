/*
 * Provides null-tolerant extension helpers that look up an image, or the image size, in a WinForms
 * ImageList. The lookups follow a Try pattern: the out value starts as null and the method returns
 * whether an image was found. An index below zero, or an empty key, means that selector is not
 * set. The overloads differ only in whether the index or the key is tried first. The five-argument
 * overload falls back to a second index/key pair when the first pair yields nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Validation;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal static class ImageListHelper
    {
        #region Methods

        /// <exception cref="ArgumentOutOfRangeException">Index is out of range if <paramref name="imageList"/> exist.</exception>
        public static bool TryGetImage(this ImageList imageList, int imageIndex, out Image result)
        {
            // Reset first, so that a null list or a negative index yields false with a null image.
            result = null;
            if (imageList != null && imageIndex > -1)
            {
                // An index at or past the image count throws instead of returning false.
                result = imageList.Images[imageIndex];
            }
            return result != null;
        }

        /// <exception cref="ArgumentOutOfRangeException">Index is out of range if <paramref name="imageList"/> exist.</exception>
        public static bool TryGetImage(this ImageList imageList, int imageIndex, string imageKey, out Image result)
        {
            result = null;
            if (imageList != null)
            {
                // The index wins over the key whenever it is zero or more, so the key is read only
                // when the index is unset.
                if (imageIndex > -1)
                {
                    result = imageList.Images[imageIndex];
                }
                else if (!string.IsNullOrEmpty(imageKey))
                {
                    // In WinForms an unknown key gives null here, so the method returns false
                    // rather than throwing.
                    result = imageList.Images[imageKey];
                }
            }
            return result != null;
        }

        /// <exception cref="ArgumentOutOfRangeException">Index is out of range if <paramref name="imageList"/> exist.</exception>
        public static bool TryGetImage(this ImageList imageList, string imageKey, int imageIndex, out Image result)
        {
            result = null;
            if (imageList != null)
            {
                // The key-first mirror of the overload above: the index is consulted only when the
                // key is null or empty.
                if (!string.IsNullOrEmpty(imageKey))
                {
                    result = imageList.Images[imageKey];
                }
                else if (imageIndex > -1)
                {
                    result = imageList.Images[imageIndex];
                }
            }
            return result != null;
        }

        /// <exception cref="ArgumentOutOfRangeException">Index is out of range if <paramref name="imageList"/> exist.</exception>
        public static bool TryGetImage(
            this ImageList imageList, int imageIndex, string imageKey,
            int defaultImageIndex, string defaultImageKey,
            bool tryIndexFirst,
            out Image result)
        {
            // For example, with tryIndexFirst true, index -1 and key "" fall through to the
            // default pair. An out-of-range index throws before any fallback is tried.
            return tryIndexFirst
                ? TryGetImage(imageList, imageIndex, imageKey, out result) ||
                  TryGetImage(imageList, defaultImageIndex, defaultImageKey, out result)
                : TryGetImage(imageList, imageKey, imageIndex, out result) ||
                  TryGetImage(imageList, defaultImageKey, defaultImageIndex, out result);
        }

        public static bool TryGetImageSize(
            [CanBeNull] this ImageList imageList,
            out Size result)
        {
            // A null list gives Size.Empty. A list whose ImageSize is 0×0 also returns false,
            // because IsEmpty is true only when both sides are zero.
            result = imageList != null ? imageList.ImageSize : Size.Empty;
            return !result.IsEmpty;
        }
        #endregion
    }
}
