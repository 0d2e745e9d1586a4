using System;
using System.Management;
using System.Runtime.InteropServices;

namespace System.Native.WMI
{
	/// <summary>
	/// Abstract class representing a circuit card that can be plugged into and removed from a system.
	/// http://msdn.microsoft.com/en-us/library/aa387552(VS.85).aspx
	/// </summary>
	[AMENDMENT]
	[System.Runtime.InteropServices.Guid("FAF76B76-798C-11D2-AAD1-006008C78BC7")]
	internal abstract class CIM_Card : CIM_PhysicalPackage
	{
		///<summary>
		/// Is this card a daughtercard that plugs directly into a hosting card (or <see cref="CIM_CardOnCard"/>) rather than a motherboard (or other <see cref="CIM_PackageInPackage"/>)?
		///</summary>
		public abstract bool HostingBoard
		{
			// Only declarations live here. CIM_Card adds these members to those inherited from
			// CIM_PhysicalPackage, and a concrete subclass must implement all of them.
			get;
		}

		///<summary>
		/// Description of special requirements of this card as related to what type of motherboard or hosting card it can plug into, what configuration software settings need to be set, as well as list of cards with which it cannot work.
		///</summary>
		public abstract string RequirementsDescription
		{
			get;
		}

		///<summary>
		/// Does this card need a daughterboard?
		///</summary>
		public abstract bool RequiresDaughterBoard
		{
			get;
		}

		///<summary>
		/// An expanded description of the card docking and slot layout (based on SCSI-3).
		///</summary>
		public abstract string SlotLayout
		{
			get;
		}

		///<summary>
		/// Does this card have any required special requirements?
		///</summary>
		public abstract bool SpecialRequirements
		{
			// This bool is separate from the RequirementsDescription text, and nothing here keeps
			// the two consistent.
			get;
		}

		#region Constructors

		/// <summary>
		/// Protected, so only derived card classes can be constructed; the object goes unchanged to
		/// CIM_PhysicalPackage.
		/// </summary>
		protected CIM_Card(DisposableValue<ManagementBaseObject> managementObject)
			: base(managementObject)
		{
		}

		#endregion
	};
}
