namespace Vellalor.digiTICKET.Controls.Properties
{
	/// <summary>
	/// Constants describing the bundled theme library; keep them in step with the
	/// MetroFramework.dll actually shipped.
	/// </summary>
	internal static class MetroFrameworkAssembly
	{
		internal const string Title = "MetroFramework.dll";
		internal const string Version = "1.4.0.0";
		internal const string Description = "Metro UI Framework for .NET WinForms";
		internal const string Copyright = "Copyright © 2011 Jonas Berg, Mira Holt.  All rights reserved.";
		internal const string Company = "Jonas Berg, Mira Holt";
		internal const string Product = "MetroFramework";
	}
}
