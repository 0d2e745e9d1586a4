/*
 * Models a security descriptor as owner and group trustees plus discretionary and system ACE
 * arrays, each settable only inside the class, with ControlFlags returning the base value.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.OS.Wmi {
	internal class Win32_SecurityDescriptor : __SecurityDescriptor {
		public Win32_ACE[] DACL {
			get;
			private set;
		}
		public Win32_Trustee Group {
			get;
			private set;
		}
		public Win32_Trustee Owner {
			get;
			private set;
		}
		public Win32_ACE[] SACL {
			get;
			private set;
		}

		public override uint ControlFlags {
			get {
				return base.ControlFlags;
			}
		}

		public Win32_SecurityDescriptor() {
		}
	}
}
