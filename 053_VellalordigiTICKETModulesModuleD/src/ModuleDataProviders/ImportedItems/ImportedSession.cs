/*
 * Represents an imported session whose display text is its creation time. It raises a
 * property-change notification, through the base class, when its active flag actually changes.
 */
using System;
using Vellalor.digiTICKET.Utilities.Xml;

// ReSharper disable once RedundantNameQualifier
namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems
{
	internal class ImportedSession : ImportedItem, IImportedSession
	{
		#region Constants

		internal const string IS_ACTIVE = "IsActive";

		private const string SESSION = "Session";

		#endregion

		#region Fields

		private bool _IsActive;

		#endregion

		#region Constructors

		public ImportedSession()
		{
		}

		internal ImportedSession(DateTime dateCreated)
			: base(dateCreated)
		{
		}

		#endregion

		#region Public Properties

		public override string Text
		{
			// Gives 24-hour time, then month, day and two-digit year, so it contains no seconds.
			get { return DateCreated.ToString("HH:mm MM/dd/yy"); }
		}

		#endregion

		#region IImportedSession Members

		[System.ComponentModel.Browsable(false)]
		public bool IsActive
		{
			get { return _IsActive; }
			set
			{
				// Setting the current value again raises no notification; IS_ACTIVE names the
				// changed property.
				if (IsActive != value)
				{
					_IsActive = value;
					OnPropertyChanged(IS_ACTIVE);
				}
			}
		}

		#endregion

		#region Protected Properties

		protected override string BaseImageKey
		{
			get
			{
				return SESSION;
			}
		}


		#endregion
	}
}
