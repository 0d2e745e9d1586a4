namespace Vellalor.digiTICKET.Utilities.Net
{
	using System;
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	///   The <see cref="NetworkMonitor" />
	///   class provides access to the shared, default
	///   <see cref="INetworkMonitor" />
	///   instance of the application.
	/// </summary>
	public static class NetworkMonitor
	{
		/// <summary>
		/// Created on first access and then shared for the application's lifetime.
		/// </summary>
		private static INetworkMonitor _Default;
		private static object _SyncRoot = new object();

		#region Public Properties

		/// <summary>
		///   Gets the shared, default instance of the
		///   <see cref="INetworkMonitor" />
		///   interface that was configured for the current application context.
		/// </summary>
		/// <value>
		///   The default <see cref="INetworkMonitor" /> instance.
		/// </value>
		public static INetworkMonitor Default
		{
			get
			{
				EnsureDefault();
				return _Default;
			}
		}

		#endregion

		#region Properties

		private static Uri InternetUri
		{
			get
			{
				string value;
				// Falls back to a fixed address when the InternetURL setting is absent; a setting
				// that is not an absolute URI throws here.
				return new Uri((AppConfig.TryGetAppSetting("InternetURL", out value)) ? value : "http://www.google.com/", (UriKind.Absolute));
			}
		}

		#endregion

		#region Methods

		private static void EnsureDefault()
		{
			if (_Default == null)
			{
				// Double-checked so only one instance is ever created when several threads read
				// Default at once.
				lock (_SyncRoot)
				{
					if (_Default == null)
					{
						_Default = new DefaultNetworkMonitor(InternetUri, AppConfig.BaseUri);
					}
				}
			}
		}

		#endregion
	}
}
