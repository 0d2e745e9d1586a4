/*
 * Defines the common shape of imported items: a tree node with creation time, display text, image
 * key, settable status and a check flag. Items convert to XML and raise and relay collection and
 * property change notifications.
 */
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections.Trees;
using Vellalor.digiTICKET.Utilities.Xml;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems
{
  /// <summary>
  /// Marked Flags, so statuses combine bitwise; None, at zero, means no bit is set.
  /// </summary>
  [Flags]
  public enum ImportedItemStatus
  {
    None = 0,
    Exported = 1
  }

  internal interface IImportedItem : IXmlConvertible, ITreeNode<IImportedItem>, INotifyCollectionChanged, INotifyPropertyChanged, IRelayNotifyCollectionChanged, IRelayNotifyPropertyChanged
  {
    DateTime DateCreated { get; }

    string Text { get; }

    string ImageKey { get; }

    ImportedItemStatus Status { get; set; }

    bool CanCheck { get; }
  }
}
