/*
 * Abstract tree node for imported items whose Status rolls up from its children: a node becomes
 * Exported only when it has at least one child and every child is Exported, otherwise None. Adding
 * or removing a child, or a relayed property change named Status, calls RefreshStatus, which
 * recomputes the roll-up and raises PropertyChanged when the value differs. The node also reads
 * and writes itself as XML (Status, DateCreated and the child Items), with children read back as
 * one of the known concrete types. The image key is filled lazily from the subclass's
 * BaseImageKey.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections.Trees;
using Vellalor.digiTICKET.Utilities.Collections.Trees.Notify;
using Vellalor.digiTICKET.Utilities.Collections.Trees.Relay;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems
{
	internal abstract class ImportedItem : TreeNodeNotifyRelayBase<IImportedItem>, IImportedItem
	{
		#region Constants (5) 

		private const string DATE_CREATED = "DateCreated";
		public const string IMAGE_KEY = "ImageKey";
		public const string ITEMS = "Items";
		private const string KEY = "Key";
		public const string STATUS = "Status";

		#endregion Constants 

		#region Static Fields (1) 

        /// <summary>
        /// Concrete types the Items element may hold; handed to the reader when child items are
        /// deserialized.
        /// </summary>
        private static readonly Type[] _KnownTypes = new[]
        {
            typeof(ImportedDataItem),
            typeof(ImportedExportableItem),
            typeof(ImportedSession)
        };

		#endregion Static Fields 

		#region Fields (3) 

		private string _ImageKey;
        private DateTime _DateCreated;
        /// <summary>
        /// Predicate used by GetCombinedStatus to test each child.
        /// </summary>
        private static Func<IImportedItem, bool> _IsExported = x => x.Status == ImportedItemStatus.Exported;
 protected abstract string BaseImageKey { get; }

		#endregion Fields 

		#region Properties (7) 

        [Browsable(false)]
        bool IImportedItem.CanCheck
        {
            get { return this.CanCheck; }
        }

        public DateTime DateCreated
        {
            get { return _DateCreated; }
            protected set { _DateCreated = value; }
        }

        [Browsable(false)]
        public string ImageKey
        {
            get
            {
                // The first read falls back to BaseImageKey by writing the field directly, so no
                // PropertyChanged is raised for that default.
                this.EnsureImageKey();
                return _ImageKey;
            }
            private set
            {
                if (_ImageKey != value)
                {
                    _ImageKey = value;
                    this.OnPropertyChanged(IMAGE_KEY);
                }
            }
        }

        public abstract string Text { get; }

        [Browsable(false)]
        public ImportedItemStatus Status
        {
            get
            {
                return _Status;
            }
            set
            {
                // Guard keeps notifications to real changes, so a refresh that yields the same
                // status sends no event further up the tree.
                if (_Status != value)
                {
                    _Status = value;
                    this.OnPropertyChanged(STATUS);
                    this.OnStatusChanged(value);
                }
            }
        }

        protected virtual bool CanCheck
        {
            get { return true; }
        }

		#endregion Properties 

		#region Constructors (2) 

        private ImportedItemStatus _Status = ImportedItemStatus.None;

		/// <summary>
		/// Default stamps the item with the current local time.
		/// </summary>
		protected ImportedItem() : this(DateTime.Now)
		{ }

        protected ImportedItem(DateTime dateCreated) 
        {
            this.DateCreated = dateCreated;
        }

		#endregion Constructors 

        void  Vellalor.digiTICKET.Utilities.Xml.IXmlConvertible.ReadXml(XmlReader reader)
        {
            // SetValueFromXml dispatches on the current element name.
            reader.ReadXml(this.SetValueFromXml);
        }

        void  Vellalor.digiTICKET.Utilities.Xml.IXmlConvertible.WriteXml(XmlWriter writer)
        {
            this.WriteXml(writer);
        }

		private void EnsureImageKey()
		{
			if (_ImageKey == null)
			{
				_ImageKey = this.BaseImageKey;
			}
		}

		protected override void OnItemAdded(IImportedItem item)
		{
			// Child set changed, so recompute; adding a None child to an all-Exported node drops
			// it to None.
			this.RefreshStatus();
			base.OnItemAdded(item);
		}

		protected override void OnItemRemoved(IImportedItem item)
		{
			this.RefreshStatus();
			base.OnItemRemoved(item);
		}

		protected override void OnRelayPropertyChanged(RelayedEventArgs<PropertyChangedEventArgs> eventArgs)
		{
			// Only Status changes affect the roll-up; other relayed properties pass straight
			// through.
			if(eventArgs.SourceEventArgs.PropertyName == STATUS)
			{
				this.RefreshStatus();
			}
			base.OnRelayPropertyChanged(eventArgs);
		}

		private void OnStatusChanged(ImportedItemStatus status)
		{ }

		private void RefreshStatus()
		{
			this.Status = GetCombinedStatus(this);
		}

		protected virtual void SetValueFromXml(XmlReader reader)
		{
			switch (reader.Name)
			{
				case ITEMS:
					// Clear first so reading replaces the existing children instead of appending
					// to them.
					this.Clear();
                    this.AddRange(reader.ReadElementContentAsEnumerable<IImportedItem>(_KnownTypes));
					break;
				case KEY:
					// The Key element is consumed and its value discarded; nothing is stored.
					reader.ReadElementContentAsGuid();
				    break;
				case STATUS:
					// Assigns the field directly, bypassing the setter, so no change events fire
					// while reading.
					_Status = reader.ReadElementContentAsEnum<ImportedItemStatus>();
					break;
				case DATE_CREATED:
					this.DateCreated = reader.ReadElementContentAsDateTime();
					break;
				default:
					// Any element name not handled above aborts the read.
					throw reader.CreateUnexpectedElementException();
			}
		}

		public override string ToString()
		{
		    return Text;
		}

		/// <summary>
		/// Sets the status without raising PropertyChanged.
		/// </summary>
		protected void UpdateStatus(ImportedItemStatus status)
		{
			_Status = status;
		}

		protected virtual void WriteXml(XmlWriter writer)
		{
			// Writes Status, DateCreated, then Items; no Key element is written.
			writer.AddItem(STATUS, this.Status);
            writer.AddItem(DATE_CREATED, this.DateCreated);
            writer.AddItem(ITEMS, this.ToList());
		}

        private static ImportedItemStatus GetCombinedStatus(IEnumerable<IImportedItem> items)
        {
            var itemsArray = items.ToArray();
            // Example: children Exported, Exported, None give None; zero children also give None,
            // because the length check fails before All runs.
            return itemsArray.Length > 0 && itemsArray.All(_IsExported)
                                     ? ImportedItemStatus.Exported
                                     : ImportedItemStatus.None;
        }
	}
}
