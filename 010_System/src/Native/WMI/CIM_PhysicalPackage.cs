using System;
using System.Management;
using System.Runtime.InteropServices;

namespace System.Native.WMI
{
	/// <summary>
	/// Abstract class representing any discrete package that has a PhysicalElement and does NOT have connectors.<para/>
	/// Connectors are described in the Physical Connector profile.
	/// http://msdn.microsoft.com/en-us/library/aa387843(VS.85).aspx
	/// </summary>
	[AMENDMENT]
	[System.Runtime.InteropServices.Guid("FAF76B6E-798C-11D2-AAD1-006008C78BC7")]
	internal abstract class CIM_PhysicalPackage : CIM_PhysicalElement
	{
		///<summary>
		/// The CIM_PhysicalPackage.Depth property defines the distance of a physical package measured at the planar surface from farthest to nearest point.
		///</summary>
		public abstract float Depth
		{
			// Depth, Height, Weight and Width are all floats. This layer only declares them, and
			// each derived class decides how to read them.
			get;
		}

		///<summary>
		/// The physical height of this physical package.
		///</summary>
		public abstract float Height
		{
			get;
		}

		///<summary>
		/// Indicates whether or not this physical package can be replaced or expanded while the containing physical container remains powered on and capable of executing its normal functionality.
		///<see href="http://en.wikipedia.org/wiki/Hot_swapping" />
		///</summary>
		public abstract bool HotSwappable
		{
			// HotSwappable, Removable and Replaceable are independent flags; nothing here ties one
			// to another, so a package may report any combination.
			get;
		}

		///<summary>
		/// Indicates that a Physical Element can be physically removed from a Physical Container.
		///</summary>
		public abstract bool Removable
		{
			get;
		}

		///<summary>
		/// Indicates that a Physical Element can be physically replaced with another instance (that is, the other instance is inserted in the same physical space as the replaceable Physical Element).
		///</summary>
		public abstract bool Replaceable
		{
			get;
		}

		///<summary>
		/// The physical weight of this physical package.
		///</summary>
		public abstract float Weight
		{
			get;
		}

		///<summary>
		/// The physical width of this physical package.
		///</summary>
		public abstract float Width
		{
			get;
		}

		#region Constructors

		/// <summary>
		/// Protected, so only derived classes construct a package; the management object is passed
		/// on to CIM_PhysicalElement.
		/// </summary>
		protected CIM_PhysicalPackage(DisposableValue<ManagementBaseObject> managementObject)
			: base(managementObject)
		{
		}

		#endregion
	};
}
