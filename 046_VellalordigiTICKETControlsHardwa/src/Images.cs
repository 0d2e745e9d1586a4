using System.Resources;
using System.Runtime.CompilerServices;
using Vellalor.digiTICKET.Controls.VectorGraphics;

namespace Vellalor.digiTICKET.Controls.Hardware.PrinterTest.laptop
{
	/// <summary>
	/// Contains a container for strongly typed references to resources.
	/// </summary>
    public class Images
    {
		// -------------------------------------------------------------------
		#region Private Fields

		/// <summary>
		/// The backing store for the <see cref="VectorResourceHelper{T}"/> property.
		/// </summary>
		private static VectorResourceHelper<ImagesVectorResources> _VectorResourceHelper = new VectorResourceHelper<ImagesVectorResources>();

		#endregion // Private Fields


		// -------------------------------------------------------------------
		#region Public Properties

		/// <summary>
		/// Gets the vector resource for printer icon.
		/// </summary>
		public static VectorGraphic TestPrinter
		{
			// Key must match the resource name TestPrinter in ImagesVectorResources; a mismatch
			// fails only when the icon is first requested.
			get { return _VectorResourceHelper["TestPrinter"]; }
		}

		#endregion // Public Properties


		// -------------------------------------------------------------------
		#region Public Methods

		/// <summary>
		/// Gets the image associated with the key specified.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		/// <exception cref="System.Collections.Generic.KeyNotFoundException">
		/// if the key specified is not contained by <see cref="VectorResourceHelper{T}"/>
		/// </exception>
		public static VectorGraphic GetImage(string key)
		{
			// Lookup goes through the shared static helper; an unknown key throws
			// KeyNotFoundException rather than returning null.
			return _VectorResourceHelper[key];
		}

		#endregion // Public Methods
    }
}
