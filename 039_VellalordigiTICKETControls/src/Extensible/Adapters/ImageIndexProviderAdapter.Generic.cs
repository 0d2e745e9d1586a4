namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.ServiceModel;
	using Utilities.Behaviors;
	using Utilities.Providers;

	/// <summary>
	/// Adapter for reusing image indexes within extensible imagelists
	/// </summary>
	internal class ImageIndexProviderAdapter<TComponent> :
			Behavior<TComponent>,
			IAssociatedItemProvider<Image, Int32>
		where TComponent : ExtensibleImageList, IExtensibleObject<TComponent>
	{
		#region Methods

		bool IAssociatedItemProvider.TryGetItem(object value, out object result)
		{
			Int32 resultValue;

			// The untyped path maps failure to -1, so a real index is never -1 and -1 signals "not
			// found".
			result =
					TryGetItem((Image)value, out resultValue) ?
						resultValue :
						-1;

			return !result.Equals(-1);
		}

		/// <summary>
		/// Gets a valueused to map non index object types to an image index
		/// </summary>
		/// <param name="value">The query value</param>
		/// <param name="result">The result</param>
		/// <returns>True if the value could be retrieved</returns>
		public bool TryGetItem(Image value, out Int32 result)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			if (AssociatedObject == null)
				throw new InvalidOperationException("Associated object not set");

			lock (_SyncRoot)
			{
				// Images are keyed by their hash code, so two different images with equal hashes
				// share one index.
				var imageKey = value.GetHashCode();

				// A new image is appended, so its index is the count before adding: with 3 images
				// the new one gets index 2... index 3, and the list grows to 4.
				if (!_IndexDictionary.TryGetValue(imageKey, out result))
				{
					result = AssociatedObject.Images.Count;
					_IndexDictionary[imageKey] = result;
					AssociatedObject.Images.Add(GetSizedImage(value));
				}
			}

			// Always true, because an unknown image is added rather than rejected.
			return true;
		}

		bool IAssociatedItemProvider<Int32>.TryGetItem(object value, out Int32 result)
		{
			return TryGetItem((Image)value, out result);
		}

		/// <summary>
		/// Gets an resized image if the source image is not the same size as
		/// defined by the provider
		/// </summary>
		/// <param name="value">The source image</param>
		/// <returns>Returns either the source image if it is the correct
		/// size or a correctly sized image</returns>
		private Image GetSizedImage(Image value)
		{
			var newImageSize = AssociatedObject.ImageSize;
			var currentImageSize = value.Size;

			// Images already at the list's size are added as they are, without copying.
			if (newImageSize == currentImageSize)
				return value;

			var newImage = new Bitmap(newImageSize.Width, newImageSize.Height);

			using (var graphics = Graphics.FromImage(newImage))
			{
				// Smooth animates change in size... good for watching
				// and bad for real time reasons
				graphics.DrawImage(
					value,

					new Rectangle(0, 0, newImageSize.Width, newImageSize.Height),
					0,
					0,
					currentImageSize.Width,
					currentImageSize.Height,
					GraphicsUnit.Pixel);
			}

			return newImage;
		}

		/// <summary>
		/// Raises the AssociatedObjectChanged event
		/// </summary>
		/// <param name="oldValue">The old value for the AssociatedObject</param>
		/// <param name="newValue">The new value for the AssociatedObject</param>
		protected override void OnAssociatedObjectChanged(
			TComponent oldValue,
			TComponent newValue)
		{
			// The old list's images are cleared when detaching, since indexes handed out refer to
			// that list.
			if (oldValue != null)
				oldValue.Images.Clear();

			lock (_SyncRoot)
				_IndexDictionary.Clear();

			base.OnAssociatedObjectChanged(oldValue, newValue);
		}

		#endregion Methods

		#region Fields

		/// <summary>
		/// Maps image hash code to image index; entries are removed when the associated list
		/// changes.
		/// </summary>
		private IDictionary<Int32, Int32> _IndexDictionary =
				new Dictionary<Int32, Int32>();

		private Object _SyncRoot = new Object();

		#endregion Fields
	}
}
