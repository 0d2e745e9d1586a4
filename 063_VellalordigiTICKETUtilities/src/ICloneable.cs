namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Supports cloning into a strongly typed copy.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public interface ICloneable<out T> : System.ICloneable
	{
		/// <summary>
		/// The new member hides the object-returning Clone of System.ICloneable.
		/// </summary>
		new T Clone();
	}
}
