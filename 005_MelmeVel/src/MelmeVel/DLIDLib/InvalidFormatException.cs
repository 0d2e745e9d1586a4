namespace MelmeVel.DLIDLib
{
	/// <summary>
	/// Thrown when arguments or input is malformed.
	/// </summary>
	public class InvalidFormatException : DLIDLibException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidFormatException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		internal InvalidFormatException(string message = null)
			: base(message)
		{
		}
	}
}
