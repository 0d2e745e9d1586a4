using System;

namespace MelmeVel.DLIDLib.Licensing
{
	/// <summary>
	/// Represents an NVP of user-defined string data that can be embedded into the
	/// DLIDLib license file.
	/// </summary>
	[Serializable]
	public struct CustomData
	{
		/// <summary>
		/// The key or name of this pairing.
		/// </summary>
		public string Name;
		
		/// <summary>
		/// The value of this pairing.
		/// </summary>
		public string Value;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CustomData"/> structure.
		/// </summary>
		/// <param name="Name">The name of the data field.</param>
		/// <param name="Value">The value of the data field.</param>
		public CustomData(string Name, string Value)
		{
			this.Name = Name;
			this.Value = Value;
		}
	}
}
