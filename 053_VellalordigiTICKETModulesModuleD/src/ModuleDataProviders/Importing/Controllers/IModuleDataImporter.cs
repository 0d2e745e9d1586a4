/*
 * Declares an importer that attaches to the manager as an extension and is started and stopped. It
 * raises events when a session opens or closes and when raw data arrives.
 */
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviderManagers.Controllers;
using Vellalor.digiTICKET.Utilities.Events;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing.Controllers
{
  public interface IModuleDataImporter : IExtension<IModuleDataProviderManager>
  {
    IReadOnlyDictionary<Type, Object> ImportTypeIcons { get; }

    /// <summary>
    /// Carries a sequence of RawDataItem, so one event can deliver several items.
    /// </summary>
    event EventHandler<ItemEventArgs<IEnumerable<RawDataItem>>> DataReceived;

    event EventHandler SessionClosed;

    event EventHandler<ItemEventArgs<string>> SessionOpened;

    /// <summary>
    /// Tells the host when imported data is to be dropped, using the ImportedDataRetention values.
    /// </summary>
    ImportedDataRetention DataRetentionPolicy { get; }

    IDecodedObjectProvider DecodedObjectProvider { get; }

    bool IsRunning { get; }

    string Name { get; }

    IFormatter ObjectFormatter { get; }

    IPropertyAttributesProvider PropertyAttributesProvider { get; }

    void Start();

    void Stop();
  }
}
