/*
 * Wraps a System.AppDomain and forwards its event, properties, assembly execution, creation and
 * unloading to it. Implicit conversions in both directions let the static CreateDomain methods
 * return the wrapper and let Unload hand it back to AppDomain.Unload.
 */
using System.Reflection;

namespace System {
	internal sealed class AppDomainCF {

		private AppDomain _AppDomain;

		public event UnhandledExceptionEventHandler UnhandledException {
			add { _AppDomain.UnhandledException += value; }
			remove { _AppDomain.UnhandledException -= value; }
		}

		/// <summary>
		/// Reads the non-public _appDomainId field through the cached FieldInfo, unboxes it as an
		/// IntPtr and narrows it to int.
		/// </summary>
		public int Id {
			get {
				return ((IntPtr)_AppDomainId.GetValue(_AppDomain)).ToInt32();
			}
		}
		public string FriendlyName {
			get {				
				return _AppDomain.FriendlyName;
			}
		}

		private AppDomainCF(AppDomain appDomain) {
			_AppDomain = appDomain;
		}

		/// <summary>
		/// Forwards with null evidence and no arguments, returning the value the assembly's entry
		/// point returns.
		/// </summary>
		public int ExecuteAssembly(string assemblyFile){
			return _AppDomain.ExecuteAssembly(assemblyFile, null, null);
		}
		public int ExecuteAssembly(string assemblyFile, System.Security.Policy.Evidence assemblySecurity, string[] args){
			return _AppDomain.ExecuteAssembly(assemblyFile, assemblySecurity, args);
		}

		~AppDomainCF() {
			_AppDomain = null;
		}
		public override string ToString() {
			return _AppDomain.ToString();
		}
		public static AppDomainCF CurrentDomain {
			get {
				return Threading.Thread.GetDomain();
			}
		}

		/// <summary>
		/// Looked up once, when the type initializes, and shared by every instance's Id.
		/// </summary>
		private static readonly FieldInfo _AppDomainId = typeof(AppDomain).GetField("_appDomainId", BindingFlags.NonPublic | BindingFlags.Instance);

		public static implicit operator AppDomain(AppDomainCF value) {
			return value._AppDomain;
		}
		/// <summary>
		/// Each conversion allocates a new wrapper, so two conversions of the same domain give
		/// distinct AppDomainCF objects over one AppDomain.
		/// </summary>
		public static implicit operator AppDomainCF(AppDomain value) {
			return new AppDomainCF(value);
		}
		public static AppDomainCF CreateDomain(string friendlyName) {
			return AppDomain.CreateDomain(friendlyName);
		}
		public static AppDomainCF CreateDomain(string friendlyName, System.Security.Policy.Evidence securityInfo) {
			return AppDomain.CreateDomain(friendlyName, securityInfo);
		}
		public static void Unload(AppDomainCF domain) {
			// The wrapper converts implicitly back to the AppDomain it holds.
			AppDomain.Unload(domain);
		}
	}
}
