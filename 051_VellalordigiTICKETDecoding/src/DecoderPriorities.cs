namespace Vellalor.digiTICKET.Decoding
{
	/// <summary>
	/// Order of preference for decoding the original format.
	/// </summary>
	public enum DecoderPriorities : byte
	{
        /// <summary>
		/// e.g. paper form with marine citation.
		/// </summary>
		Proprietary = 15,

		/// <summary>
		/// e.g. paper form.
		/// </summary>
		Customer = 25,

		/// <summary>
		/// e.g. PritaNix parking decal.
		/// </summary>
		PritaNixDecal = 30,

		/// <summary>
		/// e.g. paper form with city citation that is different from the city of the driver license.
		/// </summary>
		MultiCustomer = 50,

		/// <summary>
		/// e.g. full standard state driver's license.
		/// </summary>
		State = 75,

		/// <summary>
		/// e.g. partial standard driver's license from state 1 with driver's license from state 2 added to PDF417.
		/// </summary>
		MultiState = 100,

		/// <summary>
		/// e.g. anything that belongs to a known system that doesn't fit a category.
		/// </summary>
		Always = 200,

		/// <summary>
		/// e.g. barcode that is not identified by source.
		/// </summary>
		LastResort = 250
	}
}
