using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace System.Native {
	public static partial class Win32 {

		#region Heap

		/// <summary>
		/// Enumerates heaps for the specified process.
		/// </summary>
		/// <param name="flags">Enumeration flags.</param>
		/// <param name="processId">The identifier of the process.</param>
		/// <returns>A sequence of heaps.</returns>
		static public IEnumerable<HEAPLIST32> EnumerateHeapLists( TH32CS flags, int processId )
		{
			// The snapshot is taken on the first MoveNext call, not when this method is called,
			// and is released when enumeration ends.
			using( var snapshot = CreateToolhelp32Snapshot( flags, processId ) )
			using( var heapListEnum = EnumerateHeapLists( snapshot ).GetEnumerator() )
			{
				while( heapListEnum.MoveNext() )
				{
					HEAPLIST32 heapList = heapListEnum.Current;
					yield return heapList;
				}
			}
		}

		/// <summary>
		/// Enumerates heaps for the specified process.
		/// </summary>
		/// <param name="snapshot">The system snapshot handle.</param>
		/// <returns>A sequence of heaps.</returns>
		static public IEnumerable<HEAPLIST32> EnumerateHeapLists( SafeHandle snapshot )
		{
			HEAPLIST32 heapListEntry = new HEAPLIST32();
			// Size must hold the struct's marshaled size before the buffer is allocated, since the
			// Toolhelp calls read it from the buffer to check the layout.
			heapListEntry.Size = Marshal.SizeOf( typeof( HEAPLIST32 ) );
			// The native buffer lives until enumeration ends and is reused for every entry.
			using( var heapEntryData = Alloc<HEAPLIST32>( heapListEntry ) )
			using( var heapListEnum = EnumerateHeapLists( snapshot, heapEntryData ).GetEnumerator() )
			{
				while( heapListEnum.MoveNext() )
				{
					HEAPLIST32 heapList = heapListEnum.Current;
					yield return heapList;
				}
			}
		}

		/// <summary>
		/// Enumerates heaps for the specified process.
		/// </summary>
		/// <param name="snapshot">The system snapshot handle.</param>
		/// <param name="heapList">The data buffer.</param>
		/// <returns>A sequence of heaps.</returns>
		static public IEnumerable<HEAPLIST32> EnumerateHeapLists( SafeHandle snapshot, SafeHandle heapList )
		{
			// When the first call fails, whether from an empty snapshot or an error, the sequence
			// is empty and no exception is raised.
			if( Heap32ListFirst( snapshot, heapList ) )
			{
				do
				{
					// Each item is copied out of the shared buffer before it is yielded, so the
					// next Heap32ListNext call, which overwrites that buffer, does not change
					// items the caller already holds.
					yield return MarshalSafe.ToStruct<HEAPLIST32>( heapList );
				}
				while( Heap32ListNext( snapshot, heapList ) );
			}
		}

		/// <summary>
		/// Enumerates entries in the specified heap.
		/// </summary>
		/// <param name="flags">Enumeration flags.</param>
		/// <param name="processId">The identifier of the process.</param>
		/// <param name="heapId">The identifier of the heap to enumerate.</param>
		/// <returns>A sequence of heap entries.</returns>
		static public IEnumerable<HEAPENTRY32> EnumerateHeapEntries( TH32CS flags, int processId, int heapId )
		{
			// The snapshot is held until the caller finishes enumerating or disposes the
			// enumerator; abandoning the loop early still releases it through the using blocks.
			using( var snapshot = CreateToolhelp32Snapshot( flags, processId ) )
			using( var heapEntryEnum = EnumerateHeapLists( snapshot ).GetEnumerator() )
			{
				while( heapEntryEnum.MoveNext() )
				{
					var heapEntry = heapEntryEnum.Current;
					// Only the heap matching the heapId argument is walked, using the ids its list
					// entry reports.
					if( heapEntry.HeapId != heapId )
						continue;
					using( var entryEnum = EnumerateHeapEntries( snapshot, heapEntry.ProcessId, heapEntry.HeapId ).GetEnumerator() )
					{

						while( entryEnum.MoveNext() )
						{
							HEAPENTRY32 heapList = entryEnum.Current;
							yield return heapList;
						}
					}
				}
			}
		}

		/// <summary>
		/// Enumerates entries in the specified heap.
		/// </summary>
		/// <param name="snapshot">The system snapshot handle.</param>
		/// <param name="processId">The identifier of the process.</param>
		/// <param name="heapId">The identifier of the heap to enumerate.</param>
		/// <returns>A sequence of heap entries.</returns>
		static public IEnumerable<HEAPENTRY32> EnumerateHeapEntries( SafeHandle snapshot, int processId, int heapId )
		{
			HEAPENTRY32 heapEntry = new HEAPENTRY32();
			// Size is written first so the native buffer carries it into Heap32First.
			heapEntry.Size = Marshal.SizeOf( typeof( HEAPENTRY32 ) );
			using( var heapEntryData = Alloc<HEAPENTRY32>( heapEntry ) )
			using( var heapEntryEnum = EnumerateHeapEntries( snapshot, processId, heapId, heapEntryData ).GetEnumerator() )
			{
				while( heapEntryEnum.MoveNext() )
				{
					HEAPENTRY32 he = heapEntryEnum.Current;
					yield return he;
				}
			}
		}

		/// <summary>
		/// Enumerates entries in the specified heap.
		/// </summary>
		/// <param name="snapshot">The system snapshot handle.</param>
		/// <param name="processId">The identifier of the process.</param>
		/// <param name="heapId">The identifier of the heap to enumerate.</param>
		/// <param name="heapEntry">The data buffer.</param>
		/// <returns>A sequence of heap entries.</returns>
		static public IEnumerable<HEAPENTRY32> EnumerateHeapEntries( SafeHandle snapshot, int processId, int heapId, SafeHandle heapEntry )
		{
			// An empty sequence is returned when Heap32First fails, for instance when the heap id
			// does not match one in this snapshot.
			if( Heap32First( snapshot, heapEntry, processId, heapId ) )
			{
				do
				{
					// Copy now, because Heap32Next rewrites the same buffer in place for the next
					// block.
					yield return MarshalSafe.ToStruct<HEAPENTRY32>( heapEntry );
				}
				while( Heap32Next( snapshot, heapEntry ) );
			}
		}

		#endregion // Heap

		#region Modules

		/// <summary>
		/// Enumerates modules for the specified process.
		/// </summary>
		/// <param name="processId">The identifier of the process.</param>
		/// <returns>A sequence of loaded modules.</returns>
		static public IEnumerable<MODULEENTRY32> EnumerateModules( int processId )
		{
			// SNAPNOHEAPS is passed alongside SNAPMODULE, as this snapshot only needs the module
			// list.
			using( var snapshot = CreateToolhelp32Snapshot( TH32CS.SNAPMODULE | TH32CS.SNAPNOHEAPS, processId ) )
			using( var moduleEnum = EnumerateModuleEntries( snapshot ).GetEnumerator() )
			{
				while( moduleEnum.MoveNext() )
				{
					MODULEENTRY32 processEntry = moduleEnum.Current;
					yield return processEntry;
				}
			}
		}

		/// <summary>
		/// Enumerates modules for the specified process.
		/// </summary>
		/// <returns>A sequence of loaded modules.</returns>
		static public IEnumerable<MODULEENTRY32> EnumerateModuleEntries( SafeHandle snapshot )
		{
			MODULEENTRY32 moduleEntry = new MODULEENTRY32();
			// Size is set before Alloc copies the struct into native memory, where the Toolhelp
			// calls read it.
			moduleEntry.Size = Marshal.SizeOf( typeof( MODULEENTRY32 ) );
			using( var moduleEntryData = Alloc<MODULEENTRY32>( moduleEntry ) )
			using( var moduleEnum = EnumerateModuleEntries( snapshot, moduleEntryData ).GetEnumerator() )
			{
				while( moduleEnum.MoveNext() )
				{
					MODULEENTRY32 module = moduleEnum.Current;
					yield return module;
				}
			}
		}
		#endregion // Modules

		#region Processes

		/// <summary>
		/// Enumerates processes.
		/// </summary>
		/// <returns>A sequence of running processes.</returns>
		static public IEnumerable<PROCESSENTRY32> EnumerateProcessEntries( SafeHandle snapshot, SafeHandle processEntry )
		{
			if( Process32First( snapshot, processEntry ) )
			{
				do
				{
					// The copy shields yielded items from Process32Next, which rewrites the same
					// buffer on every step.
					yield return MarshalSafe.ToStruct<PROCESSENTRY32>( processEntry );
				}
				while( Process32Next( snapshot, processEntry ) );
			}
		}

		#endregion // Processes
	}

}
