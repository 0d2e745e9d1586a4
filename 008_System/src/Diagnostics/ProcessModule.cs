/*
 * Describes one module of a process from a PROCESSENTRY32 snapshot and a module id, loading
 * details on first use. ModuleName and BaseAddress come straight from the process entry. Memory
 * size, entry point and, for other processes, the file name come from the MODULEENTRY32 whose
 * ModuleId matches. File name and version info are cached after their first read.
 */
using System.ComponentModel;
using System.Native;

namespace System.Diagnostics {
	public class ProcessModule : Component {
		private readonly PROCESSENTRY32 _ProcessEntry;
		private readonly int _ModuleId;
		private bool _ModuleInfoSet;
		private MODULEENTRY32 _ModuleInfo;
		private MODULEENTRY32 ModuleInfo { get { EnsureModuleInfo(); return _ModuleInfo; } }
		private FileVersionInfo _FileVersionInfo;
		private string _FileName;
		/// <summary>
		/// Set once in the constructor by comparing the entry's process id with the calling
		/// process's id. It picks the file-name source and the fallback in EnsureModuleInfo.
		/// </summary>
		private bool _IsCurrentProcess;

		public string ModuleName { get { return _ProcessEntry.ExeFile; } }
		public string FileName { get { EnsureFileName(); return _FileName; } }
		public IntPtr BaseAddress { get { return _ProcessEntry.MemoryBase; } }
		public int ModuleMemorySize { get { return (int)ModuleInfo.BaseSize; } }
		/// <summary>
		/// Throws PlatformNotSupportedException before reading module data unless the OS platform
		/// is Win32NT.
		/// </summary>
		public IntPtr EntryPointAddress { get { EnsureNtProcessInfo(); return ModuleInfo.hModule; } }
		[Browsable(false)]
		public FileVersionInfo FileVersionInfo {
			get {
				if(_FileVersionInfo == null) {
					// Built from FileName on first access, and the same object is returned
					// afterwards.
					_FileVersionInfo = FileVersionInfo.GetVersionInfo(FileName);
				}
				return _FileVersionInfo;
			}
		}

		internal ProcessModule(PROCESSENTRY32 processEntry, int moduleId) {
			_ProcessEntry = processEntry;
			_ModuleId = moduleId;
			_IsCurrentProcess = Win32.GetCurrentProcessId() == processEntry.ProcessId;
		}

		private void EnsureFileName() {
			if(_FileName == null) {
				if(_IsCurrentProcess) {
					// For the calling process the name comes from Win32.GetModuleFileName instead
					// of the module list.
					_FileName = Win32.GetModuleFileName();
				}
				else {
					_FileName = ModuleInfo.ExePath;
				}
			}
		}
		private void EnsureModuleInfo() {
			if(!_ModuleInfoSet) {
				MODULEENTRY32[] moduleInfos = _ProcessEntry.ModuleEntries;
				if(moduleInfos.Length > 0) {
					// First throws InvalidOperationException when no entry has a matching
					// ModuleId. The cached flag is set only in this branch.
					_ModuleInfo = System.Linq.Enumerable.First(moduleInfos, x => x.ModuleId == _ModuleId);
					_ModuleInfoSet = true;
				}
				else if(_IsCurrentProcess) {
					// With an empty module list, the calling process gets an entry built from the
					// process entry's base address and executable name. Other processes keep the
					// default MODULEENTRY32.
					MODULEENTRY32 moduleInfo = new MODULEENTRY32();
					moduleInfo.BaseAddr = _ProcessEntry.MemoryBase;
					moduleInfo.ExePath = _ProcessEntry.ExeFile;
					moduleInfo.Module = _ProcessEntry.ExeFile;
					_ModuleInfo = moduleInfo;
				}
			}
		}
		internal void EnsureNtProcessInfo() {

			if(Environment.OSVersion.Platform != PlatformID.Win32NT) {
				throw new PlatformNotSupportedException();
			}
		}

		public override string ToString() {
			// Produces the base Component text followed by the module name in parentheses.
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} ({1})", base.ToString(), this.ModuleName);
		}
	}
}
