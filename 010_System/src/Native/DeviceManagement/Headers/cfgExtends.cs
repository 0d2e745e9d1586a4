/*
 * Turns a device problem code into an exception that describes it, so callers can throw or report
 * a device failure. Every named problem except NONE maps to a new InvalidOperationException with a
 * fixed English message. NONE and any value without its own case give null, so a caller must test
 * the result before throwing it. The method keeps no state and builds a new exception on each
 * call.
 */
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Headers
{
	/// <summary>
	/// Holds extension methods, so any CM_PROB value can call problem.AsException() directly.
	/// </summary>
	internal static class cfgExtends
	{
		/// <summary>
		/// Gets the exception that represents the problem code.
		/// </summary>
		/// <param name="problem">The problem.</param>
		public static Exception AsException(this CM_PROB problem)
		{
			// Each case builds a new exception object on each call rather than sharing one, so two
			// callers never hold the same instance, and its stack trace is filled in only where it
			// is finally thrown.
			switch (problem)
			{
				// NONE means the device has no problem, so null here means "nothing to report"
				// rather than an error. A caller writing throw problem.AsException() without a
				// null test would raise NullReferenceException instead, because C# throws that
				// when the thrown expression is null.
				case CM_PROB.NONE:
					return null;
				case CM_PROB.NOT_CONFIGURED:
					return new InvalidOperationException("Device not configured");
				// The message text is the only thing that tells these cases apart, since every one
				// uses the same exception type. Callers that need the exact code should keep the
				// CM_PROB value next to the exception.
				case CM_PROB.DEVLOADER_FAILED:
					return new InvalidOperationException("Device loader failed");
				case CM_PROB.OUT_OF_MEMORY:
					return new InvalidOperationException("Out of memory");
				case CM_PROB.ENTRY_IS_WRONG_TYPE:
					return new InvalidOperationException("Entry is the wrong type");
				case CM_PROB.LACKED_ARBITRATOR:
					return new InvalidOperationException("Device lacked arbitrator");
				case CM_PROB.BOOT_CONFIG_CONFLICT:
					return new InvalidOperationException("Boot configuration conflict");
				case CM_PROB.FAILED_FILTER:
					return new InvalidOperationException("Filter failed");
				case CM_PROB.DEVLOADER_NOT_FOUND:
					return new InvalidOperationException("Device loader not found");
				case CM_PROB.INVALID_DATA:
					return new InvalidOperationException("Invalid data");
				case CM_PROB.FAILED_START:
					return new InvalidOperationException("Device failed to start");
				case CM_PROB.LIAR:
					return new InvalidOperationException("Device reporting incorrect data");
				case CM_PROB.NORMAL_CONFLICT:
					return new InvalidOperationException("Configuration conflict");
				case CM_PROB.NOT_VERIFIED:
					return new InvalidOperationException("Device not verified");
				case CM_PROB.NEED_RESTART:
					return new InvalidOperationException("Restart required");
				case CM_PROB.REENUMERATION:
					return new InvalidOperationException("Failed to re-enumerate");
				case CM_PROB.PARTIAL_LOG_CONF:
					return new InvalidOperationException("Partial log configuration");
				case CM_PROB.UNKNOWN_RESOURCE:
					return new InvalidOperationException("Unknown resource type");
				case CM_PROB.REINSTALL:
					return new InvalidOperationException("Reinstall failed");
				case CM_PROB.REGISTRY:
					return new InvalidOperationException("Registry error");
				case CM_PROB.VXDLDR:
					// This message is returned word for word as written, like the other fixed
					// messages.
					return new InvalidOperationException("WINDOWS 95 ONLY");
				case CM_PROB.WILL_BE_REMOVED:
					return new InvalidOperationException("Device instance will be removed");
				case CM_PROB.DISABLED:
					return new InvalidOperationException("Device instance is disabled");
				case CM_PROB.DEVLOADER_NOT_READY:
					return new InvalidOperationException("Device loader not ready");
				case CM_PROB.DEVICE_NOT_THERE:
					return new InvalidOperationException("Device does not exist");
				case CM_PROB.MOVED:
					return new InvalidOperationException("Device has moved");
				case CM_PROB.TOO_EARLY:
					return new InvalidOperationException("Device not initialized");
				case CM_PROB.NO_VALID_LOG_CONF:
					return new InvalidOperationException("No valid log configuration");
				case CM_PROB.FAILED_INSTALL:
					return new InvalidOperationException("Install failed");
				case CM_PROB.HARDWARE_DISABLED:
					return new InvalidOperationException("Device disabled");
				case CM_PROB.CANT_SHARE_IRQ:
					return new InvalidOperationException("Can not share IRQ");
				case CM_PROB.FAILED_ADD:
					return new InvalidOperationException("Driver add failed");
				case CM_PROB.DISABLED_SERVICE:
					return new InvalidOperationException("Service disabled");
				case CM_PROB.TRANSLATION_FAILED:
					return new InvalidOperationException("Resource translation failed");
				case CM_PROB.NO_SOFTCONFIG:
					return new InvalidOperationException("No soft configuration");
				case CM_PROB.BIOS_TABLE:
					return new InvalidOperationException("Device missing in BIOS table");
				case CM_PROB.IRQ_TRANSLATION_FAILED:
					return new InvalidOperationException("IRQ translation failed");
				case CM_PROB.FAILED_DRIVER_ENTRY:
					return new InvalidOperationException("Driver entry failed.");
				case CM_PROB.DRIVER_FAILED_PRIOR_UNLOAD:
					return new InvalidOperationException("Driver should have unloaded.");
				case CM_PROB.DRIVER_FAILED_LOAD:
					return new InvalidOperationException("Driver load unsuccessful.");
				case CM_PROB.DRIVER_SERVICE_KEY_INVALID:
					return new InvalidOperationException("Error accessing driver's service key");
				case CM_PROB.LEGACY_SERVICE_NO_DEVICES:
					return new InvalidOperationException("Loaded legacy service created no devices");
				case CM_PROB.DUPLICATE_DEVICE:
					return new InvalidOperationException("Two devices were discovered with the same name");
				case CM_PROB.FAILED_POST_START:
					return new InvalidOperationException("Drivers set the device state to failed");
				case CM_PROB.HALTED:
					return new InvalidOperationException("Device start failed via usermode");
				case CM_PROB.PHANTOM:
					return new InvalidOperationException("Device instance currently exists only in the registry");
				case CM_PROB.SYSTEM_SHUTDOWN:
					return new InvalidOperationException("System is shutting down");
				case CM_PROB.HELD_FOR_EJECT:
					return new InvalidOperationException("Device is offline and awaiting removal");
				case CM_PROB.DRIVER_BLOCKED:
					return new InvalidOperationException("One or more drivers is blocked from loading");
				case CM_PROB.REGISTRY_TOO_LARGE:
					return new InvalidOperationException("Registry too large");
				case CM_PROB.SETPROPERTIES_FAILED:
					return new InvalidOperationException("Failed to apply one or more registry properties");
				// Any value without its own case also yields null. That includes numbers outside
				// the enum's named members, which a C# enum can still hold. A caller therefore
				// cannot tell an unlisted code from NONE by the result alone.
				default:
					return null;
			}
		}
	}
}
