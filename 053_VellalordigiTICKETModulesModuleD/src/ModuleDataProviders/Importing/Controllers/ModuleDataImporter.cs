/*
 * Base class for importers hosted as an extension of a module data provider manager. Attach stores
 * the manager and Detach clears it, and derived classes reach it through
 * ModuleDataProviderManager. Subclasses implement Start, Stop and the descriptive properties, then
 * report activity by calling the protected On methods. Those methods raise DataReceived,
 * SessionOpened and SessionClosed to subscribers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviderManagers.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Xml;

// ReSharper disable once RedundantNameQualifier
namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing.Controllers
{
	public abstract class ModuleDataImporter : IExtension<IModuleDataProviderManager>, IModuleDataImporter
	{
		#region Public Events

		public event EventHandler<ItemEventArgs<IEnumerable<RawDataItem>>> DataReceived;

		public event EventHandler SessionClosed;

		public event EventHandler<ItemEventArgs<string>> SessionOpened;


		#endregion

		#region Public Properties

		public abstract ImportedDataRetention DataRetentionPolicy { get; }

		public abstract IDecodedObjectProvider DecodedObjectProvider { get; }

		public abstract IReadOnlyDictionary<Type, object> ImportTypeIcons { get; }

		public abstract bool IsRunning { get; }

		public abstract string Name { get; }

		public abstract IFormatter ObjectFormatter { get; }

		public abstract IPropertyAttributesProvider PropertyAttributesProvider { get; }

		#endregion

		#region Public Methods

		public abstract void Start();

		public abstract void Stop();

		#endregion

		#region Protected Properties

		/// <summary>
		/// Null before Attach and after Detach, so derived code must not assume a manager is
		/// present.
		/// </summary>
		protected IModuleDataProviderManager ModuleDataProviderManager { get; private set; }

		#endregion

		#region Protected Methods


		protected virtual void OnDataReceived(ItemEventArgs<IEnumerable<RawDataItem>> e)
		{
			// The delegate is copied to a local before the null check, so a handler removed
			// between the check and the call cannot cause a null invocation.
			var handler = DataReceived;

			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void OnSessionClosed()
		{
			var handler = SessionClosed;

			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnSessionOpened(string text)
		{
			// Wraps the text and forwards to the overload below, so overriding that overload
			// covers both entry points.
			OnSessionOpened(new ItemEventArgs<string>(text));
		}

		protected virtual void OnSessionOpened(ItemEventArgs<string> e)
		{
			var handler = SessionOpened;

			if (handler != null)
			{
				handler(this, e);
			}
		}

		#endregion

		#region IExtension<IModuleDataProviderManager> Members

		public void Attach(IModuleDataProviderManager owner)
		{
			ModuleDataProviderManager = owner;
		}

		public void Detach(IModuleDataProviderManager owner)
		{
			// Clears the manager whichever owner is passed in.
			ModuleDataProviderManager = null;
		}

		#endregion
	}
}
