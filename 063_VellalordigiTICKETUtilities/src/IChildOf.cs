namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// An object that can be assigned a parent.
	/// </summary>
	public interface IChildOf
	{
		/// <summary>
		/// Untyped form of IChildOf&lt;TParent&gt; for any parent object.
		/// </summary>
		void SetParent(object parent);
	}

	/// <summary>
	/// An object that can be assigned a parent of the specified type.
	/// </summary>
	/// <typeparam name="TParent"></typeparam>
	public interface IChildOf<in TParent>
	{
		void SetParent(TParent parent);
	}
}
