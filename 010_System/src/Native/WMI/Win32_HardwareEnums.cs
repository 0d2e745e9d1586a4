/*
 * Declares integer code enums for WMI hardware and boot properties, most of them starting at Other
 * = 1 and numbering on implicitly. An implicit member takes the previous value plus one, so
 * inserting or reordering a member shifts every later code. Only the BIOS characteristic, boot
 * option and boot state enums are ushort-backed; the rest use the default int.
 */
using System;

namespace System.Native.WMI
{
#pragma warning disable 1591
	internal enum CIM_CacheAssociativity {
		Other = 1, 
		/// <summary>
		/// Implicit numbering continues from Other, so Unknown is 2 and SetAssociative16way ends at
		/// 8.
		/// </summary>
		Unknown, 
		DirectMapped, 
		SetAssociative2way, 
		SetAssociative4way, 
		FullyAssociative, 
		SetAssociative8way, 
		SetAssociative16way, 
	}
	internal enum CIM_CacheLevel {
		Other = 1, 
		Unknown, 
		Primary, 
		Secondary, 
		Tertiary, 
		/// <summary>
		/// NA takes 6, following Tertiary at 5.
		/// </summary>
		NA, 
	}
	internal enum CIM_CacheType {
		Other = 1, 
		Unknown, 
		Instruction, 
		Data, 
		Unified, 
	}
	internal enum CIM_CacheWritePolicy {
		Other = 1, 
		Unknown, 
		WriteBack, 
		WriteThrough, 
		VariesAddress, 
		PerIO, 
	}
	internal enum CIM_CacheReadPolicy {
		Other = 1, 
		Unknown, 
		Read, 
		ReadAhead, 
		ReadAndReadAhead, 
		DeterminationPerIO, 
	}
	internal enum CIM_CacheReplacementPolicy {
		Other = 1, 
		Unknown, 
		LRU, 
		FIFO, 
		LIFO, 
		LFU,
		MFU,
		/// <summary>
		/// LRU starts at 3, so MultipleAlgorithms ends at 8.
		/// </summary>
		MultipleAlgorithms, 
	}

	/// <summary>
	/// Unlike the cache enums, this one starts at Unknown = 0 with every value written out;
	/// ReadWrite is 3, which equals Readable | Writeable, though the enum is not marked Flags.
	/// </summary>
	internal enum CIM_StorageAccess {
		Unknown = 0, 
		Readable = 1, 
		Writeable = 2, 
		ReadWrite = 3, 
		WriteOnce = 4, 
	}

	internal enum CIM_ErrorAccess {
		Other = 1, 
		Unknown, 
		Read, 
		Write, 
		PartialWrite, 
	}
	internal enum CIM_ErrorInfo {
		Other = 1, 
		Unknown, 
		OK, 
		BadRead,
		ParityError,
		SingleBitError,
		DoubleBitError,
		MultiBitError,
		NibbleError,
		ChecksumError,
		CRCError,
		/// <summary>
		/// Undefined1 to Undefined3 take codes 12 to 14, right after CRCError at 11.
		/// </summary>
		Undefined1,
		Undefined2,
		Undefined3, 
	}
	internal enum CIM_ErrorDataOrder {
		Unknown = 0, 
		LittleEndian = 1, 
		BigEndian = 2, 
	}
	/// <summary>
	/// Provides the values of the Characteristics member of the System.Native.WMI.Win32.Bios class.
	/// </summary>
	internal enum Win32_BIOSCharacteristic : ushort {
		/// <summary>
		/// Every value from 0 to 86 is written out explicitly, with no gaps.
		/// </summary>
		Reserved1 = 0,
		Reserved2 = 1,
		Unknown = 2,
		NotSupported = 3,
		ISA = 4,
		MCA = 5,
		EISA = 6,
		PCI = 7,
		PCMCIA = 8,
		PnP = 9,
		APM = 10,
		UpgradeableFlash = 11,
		Shadowing = 12,
		VL_VESA = 13,
		ESCD = 14,
		CDBoot = 15,
		SelectableBoot = 16,
		SocketedROM = 17,
		PCMCIABoot = 18,
		EDD = 19,
		JapaneseNEC9800 = 20,
		JapaneseToshiba = 21,
		Floppy360KB = 22,
		Floppy12MB = 23,
		Floppy720KB = 24,
		Floppy288MB = 25,
		PrintScreenService = 26,
		Keyboard8042 = 27,
		SerialServices = 28,
		PrinterServices = 29,
		CGA = 30,
		NEC_PC_98 = 31,
		ACPI = 32,
		LegacyUSB = 33,
		AGP = 34,
		I2OBoot = 35,
		LS120Boot = 36,
		ATAPIZIPDriveBoot = 37,
		IEEE1394Boot = 38,
		SmartBattery = 39,
		/// <summary>
		/// Codes 40 to 47 and 48 to 86 form two reserved blocks, numbered in sequence.
		/// </summary>
		ReservedBIOSVendor1 = 40,
		ReservedBIOSVendor2 = 41,
		ReservedBIOSVendor3 = 42,
		ReservedBIOSVendor4 = 43,
		ReservedBIOSVendor5 = 44,
		ReservedBIOSVendor6 = 45,
		ReservedBIOSVendor7 = 46,
		ReservedBIOSVendor8 = 47,
		ReservedSystemVendor01 = 48,
		ReservedSystemVendor02 = 49,
		ReservedSystemVendor03 = 50,
		ReservedSystemVendor04 = 51,
		ReservedSystemVendor05 = 52,
		ReservedSystemVendor06 = 53,
		ReservedSystemVendor07 = 54,
		ReservedSystemVendor08 = 55,
		ReservedSystemVendor09 = 56,
		ReservedSystemVendor10 = 57,
		ReservedSystemVendor11 = 58,
		ReservedSystemVendor12 = 59,
		ReservedSystemVendor13 = 60,
		ReservedSystemVendor14 = 61,
		ReservedSystemVendor15 = 62,
		ReservedSystemVendor16 = 63,
		ReservedSystemVendor17 = 64,
		ReservedSystemVendor18 = 65,
		ReservedSystemVendor19 = 66,
		ReservedSystemVendor20 = 67,
		ReservedSystemVendor21 = 68,
		ReservedSystemVendor22 = 69,
		ReservedSystemVendor23 = 70,
		ReservedSystemVendor24 = 71,
		ReservedSystemVendor25 = 72,
		ReservedSystemVendor26 = 73,
		ReservedSystemVendor27 = 74,
		ReservedSystemVendor28 = 75,
		ReservedSystemVendor29 = 76,
		ReservedSystemVendor30 = 77,
		ReservedSystemVendor31 = 78,
		ReservedSystemVendor32 = 79,
		ReservedSystemVendor33 = 80,
		ReservedSystemVendor34 = 81,
		ReservedSystemVendor35 = 82,
		ReservedSystemVendor36 = 83,
		ReservedSystemVendor37 = 84,
		ReservedSystemVendor38 = 85,
		ReservedSystemVendor39 = 86,
	}
	/// <summary>
	/// Provides the values of the BootOption member of the Win32.SystemBoot class.
	/// </summary>
	public enum Win32_BootOption : ushort {
		/// <summary>
		/// Values 0 to 3 are written out explicitly and stored as ushort.
		/// </summary>
		Reserved = 0,
		OperatingSystem = 1,
		SystemUtilities = 2,
		DoNotReboot = 3,
	}
	/// <summary>
	/// Provides the values of the BootState member of the System.Native.WMI.Win32.SystemBoot class.
	/// </summary>
	public enum Win32_BootState : ushort {
		/// <summary>
		/// With Other = 1 and implicit numbering, Unknown is 2 and NonRecoverable is 6; no member
		/// has 0, so a zero-initialised value matches none of them.
		/// </summary>
		Other = 1,
		Unknown,
		Safe, 
		Warning, 
		Critical,
		NonRecoverable, 
	}
#pragma warning restore 1591
}
